/*
 * Base for converters from one EventArgs subtype to Msg: ToMsg casts its argument and hands it to
 * the subclass's ConvertToMessage. Any failure, including an InvalidCastException for the wrong
 * args type, is logged to an attached debugger and rethrown as a ConvertorInternalException.
 */
using System;
using DRAREREX.Misc;


namespace TrafficProcessor.Intellect.TypeConvertor
{
    internal abstract class EventArgsToDrarerexMsgConvert<T> : IEventArgsConvertor where T : EventArgs
    {
        #region IEventArgsConvertor Members
        public abstract Msg ConvertToMessage(T args);
        public Msg ToMsg(EventArgs args)
        {
            try
            {
                // Null passes the cast, so ConvertToMessage can receive null.
                return ConvertToMessage((T)args);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Debugger.Log(0, "HIGH", exc.Message);
                throw new ConvertorInternalException(exc);
            }
        }

        #endregion

    }

}
