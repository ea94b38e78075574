/*
 * Record of one change to a message: ids, new comments, time, change kind, alarm flag, and the
 * operator and detector names.
 */
using System;

namespace VehicleTracerCommon
{
    public class MessageChangesInfo
    {
        public string MessageId;
        public string ParentId;
        public string NewComments;
        public DateTime TimeStamp;
        public MessageChange Change;
        public bool IsAlarm;

        public string OperatorId;
        public string OperatorName;
        public string DetectorName;
    }
}
