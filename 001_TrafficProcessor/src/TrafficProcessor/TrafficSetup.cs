/*
 * Defines an incident code enum and a struct of public settings fields that
 * ISendTrafficSignal.Start takes.
 */
using VehicleClassification.Categories;

namespace TrafficProcessor
{
    public enum IncidentCode
    {
        /// <summary>
        /// Explicit value 1, so the enum's default value 0 names no member.
        /// </summary>
        COUNTERFLOW_DRIVING = 1
    };
    /// <summary>
    /// As a struct, it is passed by value, so Start receives its own copy.
    /// </summary>
    public struct TrafficSetup
    {
        public bool data_sw;
        public bool incident_sw;

        public bool detect_presence_sw;
        public bool queue_count_sw;
        public int time_to_peek;

        public int traffic_free_speed;

        public string detector_id;
        public string zone_id;
        public string zone_name;
        public string lane_id;
        public string lane_name;

        public string cam_geo_position;

        public string first_zone_id;
        public string second_zone_id;
        public int second_zone_detectors_count;

        public VehicleClassification.Categories.Classification classification;
    };
}
