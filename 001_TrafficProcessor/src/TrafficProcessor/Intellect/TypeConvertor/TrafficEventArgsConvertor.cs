/*
 * Registers one converter for each payload carried in ContainingEventArgs (incidents, aggregated
 * traffic data, single vehicle records and a plain integer) and defines those converters. Each
 * converter builds a Msg tagged TRAFFIC_INCIDENT, TRAFFIC_DATA, VEHICLE_DATA or VEHICLE_COUNT and
 * copies the payload's fields into named parameters, mostly as strings. Some converters also set
 * param0 as a short summary. The finished Msg is returned to the caller through
 * EventArgsConvertorController.ToMessage.
 */
using System;

using DRAREREX.Misc;

namespace TrafficProcessor.Intellect.TypeConvertor {
    /// <summary>
    /// Summary description for TrafficEventArgsConvertor.
    /// </summary>
    class TrafficEventArgsConvertor : EventArgsConvertorController {
        /// <summary>
        /// The keys are exact closed generic types and lookup uses the runtime type. An event
        /// raised as ContainingEventArgs&lt;long&gt;, or with any other payload, therefore reaches
        /// no converter, and ToMessage throws ConvertorNotRegisterExceptions.
        /// </summary>
        public TrafficEventArgsConvertor() {
            RegisterType(typeof(ContainingEventArgs<TrafficIncident>), typeof(TrafficIncidentArgsConvertor));
            RegisterType(typeof(ContainingEventArgs<TrafficData>), typeof(TrafficDataArgsConvertor));
            RegisterType(typeof(ContainingEventArgs<VehicleData>), typeof(VehicleDataArgsConvertor));
            RegisterType(typeof(ContainingEventArgs<int>), typeof(VehicleCountArgsConvertor));
        }
    }

    /// <summary>
    /// Summary description for TrafficIncidentArgsConvertor.
    /// </summary>
    class TrafficIncidentArgsConvertor : Intellect.TypeConvertor.EventArgsToDrarerexMsgConvert<ContainingEventArgs<TrafficIncident>> {
        public override Msg ConvertToMessage(ContainingEventArgs<TrafficIncident> args) {
            Msg msg = new Msg("X", "X", "TRAFFIC_INCIDENT", string.Empty);
            msg.SetParam("code", args.Data.Code.ToString());
            msg.SetParam("timestamp", args.Data.TimeStamp);
            // The summary reads back the two parameters just set instead of reading args, so its
            // text matches their stored form.
            msg.SetParam("param0", string.Format("Code: {0} TimeStamp: {1}", msg.GetParam("code"), msg.GetParam("timestamp")));
            return msg;
        }
    }

    /// <summary>
    /// Summary description for TrafficDataArgsConvertor.
    /// </summary>
    class TrafficDataArgsConvertor : Intellect.TypeConvertor.EventArgsToDrarerexMsgConvert<ContainingEventArgs<TrafficData>> {
        public override Msg ConvertToMessage(ContainingEventArgs<TrafficData> args) {
            Msg msg = new Msg("X","X","TRAFFIC_DATA", "");
            TrafficData data = args.Data;
            msg.SetParam("averagespeed", data.AverageSpeed.ToString());
            msg.SetParam("argsperiod", data.DataPeriod.ToString());
            msg.SetParam("density", data.Density.ToString());
            msg.SetParam("device_id", data.DeviceID);
            msg.SetParam("lane_id", data.LaneID);
            msg.SetParam("occupancy", data.Occupancy.ToString());
            msg.SetParam("start_time", data.DataTime);
            msg.SetParam("vehicle_count", data.VehicleCount.ToString());
            // Vehicle-type entries share a zero-based index suffix, so entry i is written as
            // vehicle_type.i, vehicle_type_speed.i and vehicle_type_count.i. With three types the
            // suffixes run 0, 1 and 2.
            int typeCount = 0;
            if (data.Details != null && data.Details.VehicleTypes != null) {
                foreach (VehicleTypeData vtd in data.Details.VehicleTypes) {
                    msg.SetParam(string.Format("vehicle_type.{0}", typeCount), vtd.Name);
                    msg.SetParam(string.Format("vehicle_type_speed.{0}", typeCount), vtd.AverageSpeed);
                    msg.SetParam(string.Format("vehicle_type_count.{0}", typeCount), vtd.Count);
                    typeCount++;
                }
            }
            // This count is written even when Details or VehicleTypes is null, and is then "0", so
            // a reader can loop from 0 up to it. The unsuffixed key does not clash with the
            // suffixed vehicle_type_count.i entries.
            msg.SetParam("vehicle_type_count", typeCount.ToString());
            return msg;        
        }
    }

    /// <summary>
    /// Summary description for VehicleDataArgsConvertor.
    /// </summary>
    class VehicleDataArgsConvertor : Intellect.TypeConvertor.EventArgsToDrarerexMsgConvert<ContainingEventArgs<VehicleData>> {
        public override Msg ConvertToMessage(ContainingEventArgs<VehicleData> args) {
            Msg msg = new Msg("X", "X", "VEHICLE_DATA", string.Empty);
            VehicleData data = args.Data;
            msg.SetParam("detector_id", data.DetectorID);
            msg.SetParam("speed", data.Speed.ToString());
            msg.SetParam("vehicle_counter", data.VehicleCounter.ToString());
            // When no vehicle type is known, class is left out entirely rather than sent empty.
            if (data.VehicleType != null) msg.SetParam("class", data.VehicleType.Name);
            msg.SetParam("out", data.Out ? "1" : "0");
            msg.SetParam("timestamp", data.TimeStamp);
            // Presence time is sent as whole milliseconds. Convert.ToInt32 rounds the double to
            // the nearest value with ties to even, so 1234.5 ms becomes 1234, and a value outside
            // the int range throws OverflowException.
            msg.SetParam("occup_time", Convert.ToInt32(data.PresenceTime.TotalMilliseconds));
            msg.SetParam("param0", data.Speed.ToString());
            return msg;
        }
    }
    /// <summary>
    /// Puts the integer payload into a VEHICLE_COUNT message twice, once as car_cnt and once as
    /// param0.
    /// </summary>
    class VehicleCountArgsConvertor : Intellect.TypeConvertor.EventArgsToDrarerexMsgConvert<ContainingEventArgs<int>> {
        public override Msg ConvertToMessage(ContainingEventArgs<int> args) {
            Msg msg = new Msg("X", "X", "VEHICLE_COUNT", string.Empty);
            msg.SetParam("car_cnt", args.Data.ToString());
            msg.SetParam("param0", args.Data.ToString());
            return msg;
        }
    }
}
