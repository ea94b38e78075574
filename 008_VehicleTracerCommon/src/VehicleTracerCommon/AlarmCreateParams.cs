/*
 * Bag of inputs for the alarm factory; each creator reads only the fields its alarm kind uses.
 */
namespace VehicleTracerCommon
{
    public class AlarmCreateParams
    {
        public DatabaseInfo DBInfo;
        public ITracerMessage Msg;
        
        public bool SpeedUnitsMph;
        public string Sound;

        public int AlarmCode;

        public bool SpeedExceeding;

        public bool IsRedLight;

        public string OperatorName;
    }
}
