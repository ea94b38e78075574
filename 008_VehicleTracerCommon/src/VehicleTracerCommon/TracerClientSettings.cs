/*
 * Holds client configuration: window layouts, alarm sound files, speed units, database and
 * detector maps, user identity, rights, persons and plate font. Dictionaries and lists start empty
 * rather than null, and the two lookup methods return null when an id is unknown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon
{
    public class TracerClientSettings
    {
        public UIClientSettings UISettings;
        public UIClientSettings AlarmUISettings;
        public UIClientSettings MonitorUISettings;
        public int StoreCount;
        public string SpeedSoundFile;
        public bool SpeedUnitsMPH;
        public string RedLightSoundFile;
        public string OncomingLaneSoundFile;
        public string BehindStopLineSoundFile;
        public string BehindCrosswalkSoundFile;
        public string ParkingAlarmSoundFile;
        public string ViolationMarkupAlarmSoundFile;
        public Dictionary<string, SearchDatabase> Bases = new Dictionary<string, SearchDatabase>();
        public Dictionary<string, SearchDatabase> EditableBases = new Dictionary<string, SearchDatabase>();
        public List<string> SelectedBases = new List<string>();        
        public bool UIDisabled;

        public bool NoFrames;
        public bool NoAlarms;
        public bool SingleAdditionalWindow;

        public bool NoRegion;
        public bool FieldsExDB;

        public Dictionary<string, DetectorData> AllDetectors = new Dictionary<string, DetectorData>();
                
        public bool AlarmNotDetected;

        public string[] DetectorIds;

        /// <summary>
        /// Reads the IDetector registry in GlobalSetting rather than AllDetectors, so it finds only
        /// detectors stored with SetSetting&lt;IDetector&gt;.
        /// </summary>
        public IDetector GetDetector(string id)
        {
            return GlobalSetting.Handle.GetSetting<IDetector>(id);
        }

        public SearchDatabase GetBase(string id)
        {
            // Returns null for a null, empty or unknown id instead of throwing.
            return (!string.IsNullOrEmpty(id) && Bases.ContainsKey(id)) ? Bases[id] : null;
        }

        public string UserId = string.Empty;
        public string UserName = string.Empty;

        public int AddDays = 7;

        /// <summary>
        /// Colour stored as a 32-bit ARGB integer, white by default.
        /// </summary>
        public int DefaultBackground = Color.White.ToArgb();

        public int DatabaseTimeout { get; set; }

        public Dictionary<string, Right> Rights = new Dictionary<string, Right>();

        public Dictionary<string, Person> Persons = new Dictionary<string, Person>();

        /// <summary>
        /// Null until assigned; its type and id default to empty strings.
        /// </summary>
        public ControlMonitorType ControlMonitor;

        public bool IsDeleteAlarmWithNumber;

        public class ControlMonitorType
        {
            public string Type = string.Empty;

            public string Id = string.Empty;
        }

        public string FontNumber;

        public double SizeNumber;

        public FontStyle PlateFontStyle;
    }
}
