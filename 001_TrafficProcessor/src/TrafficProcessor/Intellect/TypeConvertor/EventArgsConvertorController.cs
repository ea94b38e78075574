/*
 * Maps each event-argument type to a single converter object that turns such arguments into a Msg.
 * RegisterType builds the converter once with its parameterless constructor and stores it under
 * the key, replacing any earlier entry for that key. ToMessage looks the converter up by the
 * argument's exact runtime type, so a subclass of a registered type finds no match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using DRAREREX.Misc;

namespace TrafficProcessor.Intellect.TypeConvertor {
    /// <summary>
    /// Summary description for EventArgsConvertorController.
    /// </summary>
    class EventArgsConvertorController {
        Dictionary<Type, IEventArgsConvertor> dicRegTypes = new Dictionary<Type, IEventArgsConvertor>();

        public void RegisterType(Type key, Type value) {
            try {
                IEventArgsConvertor convertor = Activator.CreateInstance(value) as IEventArgsConvertor;
                dicRegTypes[key] = convertor;
            } catch (Exception ex) {
                // Failures from CreateInstance, such as a type without a public parameterless
                // constructor, surface wrapped in ConvertorInternalException.
                throw new ConvertorInternalException(ex);
            }
        }

        public Msg ToMessage(EventArgs args) {
            Type type = args.GetType();
            IEventArgsConvertor convertor = null;
            Msg msg;
            if (!dicRegTypes.TryGetValue(type, out convertor))
                throw new ConvertorNotRegisterExceptions(type);
            try {
                msg = convertor.ToMsg(args);
            } catch (Exception ex) {
                Debugger.Log(0, "HIGH", ex.Message);
                // Converter failures are logged to an attached debugger and then rethrown wrapped,
                // so callers see one exception type for any conversion fault.
                throw new ConvertorInternalException(ex);
            }
            return msg;
        }
    }
}
