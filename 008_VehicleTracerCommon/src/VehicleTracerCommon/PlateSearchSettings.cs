using System;

namespace VehicleTracerCommon
{
    /// <summary>
    /// What VehicleTracer hands to the plate search it starts, as an XML file: the user, the
    /// databases and detectors to search, and the user's rights.
    /// </summary>
    public class PlateSearchSettings
    {
        public Guid UserId;
        public string UserName;
        public SearchDatabase[] SelectedBases = new SearchDatabase[0];
        public DetectorData[] Detectors = new DetectorData[0];
        public TracerClientSettings.ControlMonitorType ControlMonitor;
        public int DatabaseTimeout;
        public Right[] Rights = new Right[0];
        public Person[] Persons = new Person[0];
        public int AddDays;
    }
}
