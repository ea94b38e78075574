/*
 * Builds window placement settings for the UI from a message's parameters, reading every key with
 * an optional prefix.
 */
using DRAREREX.Misc;
using VehicleTracerCommon;

namespace VehicleTracer.Intellect
{
    internal static class IntellectFactory
    {
        public static UIClientSettings CreateUIClientSettings(Msg msg)
        {
            return CreateUIClientSettings(msg,string.Empty);
        }
        
        public static UIClientSettings CreateUIClientSettings(Msg msg, string identify)
        {
            var settings = new UIClientSettings();
            // A null prefix is treated as none, so the keys are plain x, y, w, h and so on; with
            // the prefix "main_" they become main_x, main_y, main_allowed_move and main_display.
            if(identify == null)identify = string.Empty;
            var x = MsgHelper.GetIntParam(msg, string.Format("{0}{1}",identify,"x"));
            var y = MsgHelper.GetIntParam(msg, string.Format("{0}{1}", identify, "y"));
            var w = MsgHelper.GetIntParam(msg, string.Format("{0}{1}", identify, "w"));
            var h = MsgHelper.GetIntParam(msg, string.Format("{0}{1}", identify, "h"));
            settings.AllowedMove = MsgHelper.GetIntParam(msg, string.Format("{0}{1}", identify, "allowed_move")) != 0;
            var showParam = string.Format("{0}{1}",identify,"show");

            // Missing numeric keys read as 0, but a missing show key means the form is shown,
            // while a present show value of 0 hides it.
            if(!msg.ContainsParam(showParam))
            {
                settings.ShowForm = true;//по умолчанию показывать
            }
            else
            {
                settings.ShowForm = msg.GetParamAsInt32(showParam) != 0;
            }
            settings.SetRelativePos(x,y,w,h);
            settings.DisplayIndex = MsgHelper.GetIntParam(msg, string.Format("{0}{1}", identify, "display"));
            return settings;
        }
    }
}
