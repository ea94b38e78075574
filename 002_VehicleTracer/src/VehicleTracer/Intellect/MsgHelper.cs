/*
 * Null-tolerant readers and name builders for Msg parameters: a missing parameter reads as an
 * empty string or 0 instead of failing.
 */
using System;
using DRAREREX.Misc;

namespace VehicleTracer.Intellect
{
    internal static class MsgHelper
    {
        public static string GetParam(Msg msg, string name)
        {
            if(!msg.ContainsParam(name)) return string.Empty;
            return msg.GetParam(name);
        }

        public static double GetDoubleParam(Msg msg, string name)
        {
            if(!msg.ContainsParam(name)) return 0;
            return msg.GetParamAsDouble(name);
        }
        public static int GetIntParam(Msg msg, string name)
        {
            var value = GetNullableIntParam(msg, name);
            if (!value.HasValue)
                return 0;
            return value.Value;
        }

        /// <summary>
        /// Returns null both for a missing or empty parameter and for text that Convert.ToInt32
        /// cannot parse or that overflows, so callers can tell these apart from a real 0;
        /// GetIntParam folds both cases into 0.
        /// </summary>
        public static int? GetNullableIntParam(Msg msg, string name)
        {
            var param = GetParam(msg,name);
            if(!string.IsNullOrEmpty(param))
            {
                try{return Convert.ToInt32(param);}catch{}
            }

            return null;
        }

        public static string GetParam(Msg msg, string name, int num, string param)
        {
            return GetParam(msg, ParamName(name, num, param));
        }
        public static void SetParam(Msg msg, string name, int num, string param, object val)
        {
            // A null value leaves the parameter untouched.
            if (val == null)
                return;
            msg.SetParam(ParamName(name, num, param), val.ToString());
        }
        /// <summary>
        /// Indexed names put the field before the index: ParamName("cam", 2, "id") gives
        /// "cam.id.2", in the same scheme as the "cam.id.count" name from CountName.
        /// </summary>
        public static string ParamName(string name, int num, string param)
        {
            return string.Format("{0}.{1}.{2}", name, param, num);
        }

        public static string CountName(string name)
        {
            return string.Format("{0}.{1}", name, "id.count");
        }

        public static int GetCount(Msg msg, string name)
        {
            return GetIntParam(msg, CountName(name));
        }
    }
}
