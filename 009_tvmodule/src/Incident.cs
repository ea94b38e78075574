using System;
using System.Drawing;

namespace tv_module
{
    /// <summary>
    /// One incident of the list: its detector, camera, time (UTC), lane, analytic, event id and the
    /// archive frame once it has come.
    /// </summary>
    public class Incident : ListItem
    {
        public string tsId;
        public string CamId;
        public DateTime Time;
        public int Lane;
        public string AnalyticId;
        public string EventId;
        public Image Image;

        /// <summary>
        /// A wrong-direction or overspeed event is over as it happens and gets no end message; the
        /// other analytics report a state of the road, which ends with an end message.
        /// </summary>
        public bool OneSinglePhase
        {
            get { return AnalyticId == "WrongDirectionAnalytic" || AnalyticId == "OverspeedAnalytic"; }
        }
    }
}
