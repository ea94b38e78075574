using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lprdb
{
    /// <summary>
    /// The extended-mode rules file: for each day of the week, the last digits of plates that give
    /// an alarm in the given hours when they are not in the list.
    /// &lt;LPRDB_Rules&gt;&lt;DayOfWeek Value="Mon"&gt;&lt;Alarm Match="7"&gt;&lt;Time From="08:00" To="10:00"/&gt;...
    /// </summary>
    [XmlRoot("LPRDB_Rules")]
    public class LPRDB_Rules
    {
        [XmlElement("DayOfWeek")]
        public LPRDB_RulesDayOfWeek[] DayOfWeek = new LPRDB_RulesDayOfWeek[0];
    }

    public class LPRDB_RulesDayOfWeek
    {
        [XmlAttribute]
        public string Value;

        [XmlElement("Alarm")]
        public LPRDB_RulesDayOfWeekAlarm[] Alarm;
    }

    public class LPRDB_RulesDayOfWeekAlarm
    {
        [XmlAttribute]
        public string Match;

        [XmlElement("Time")]
        public LPRDB_RulesDayOfWeekAlarmTime[] Time;
    }

    public class LPRDB_RulesDayOfWeekAlarmTime
    {
        [XmlAttribute]
        public string From;

        [XmlAttribute]
        public string To;
    }

    /// <summary>
    /// Where the rules file of an LPRDB object is looked for in the modules folder ({0} is the
    /// object's id), and the names the file gives the days.
    /// </summary>
    public static class LprDbExtendedSettingsConst
    {
        public static readonly IEnumerable<string> TryFileNames = new[] { "LPRDB_Rules_{0}.xml", "LPRDB_Rules.xml" };

        public static readonly IDictionary<System.DayOfWeek, string> DayOfWeekValue = new Dictionary<System.DayOfWeek, string>
        {
            { System.DayOfWeek.Monday, "Mon" },
            { System.DayOfWeek.Tuesday, "Tue" },
            { System.DayOfWeek.Wednesday, "Wed" },
            { System.DayOfWeek.Thursday, "Thu" },
            { System.DayOfWeek.Friday, "Fri" },
            { System.DayOfWeek.Saturday, "Sat" },
            { System.DayOfWeek.Sunday, "Sun" }
        };
    }
}
