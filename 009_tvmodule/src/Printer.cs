/*
 * Turns the collected counts and single incidents into report objects, writes each one as XML to a
 * temporary file and starts an external viewer with a template and that file. A statistic report
 * gets, for each detector, pages of up to eight lane columns, with rows for violations, other
 * events and each vehicle type and subtype. An incident report carries one detector, time, lane,
 * analytic, camera and a base64 image. Labels come from StringResource and Localization, and
 * detector names from the shared setup parameters.
 */
using DRAREREX.AppSetting;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace tv_module
{
    public class Printer
    {
        const string VIEWER_DIR = "ReportViewer";
        const string TEMPLATES_DIR = "Templates";
        const string VIEWER_EXE = "ReportViewer.exe";
        const string VIEWER_EXE64 = "ReportViewer64.exe";

        /// <summary>
        /// Folder of the viewer, which is also its working directory; on a 64-bit OS it is built
        /// from ModulesPath32, otherwise from ModulesPath.
        /// </summary>
        private string path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                    return Path.Combine(IntellectSetting.Get().ModulesPath32, VIEWER_DIR);
                else
                    return Path.Combine(IntellectSetting.Get().ModulesPath, VIEWER_DIR);
            }
        }

        /// <summary>
        /// Splits each detector's lanes into pages of eight. For 10 lanes, Math.Ceiling(1.25) gives
        /// 2 pages: lanes 1-8, then lanes 9-10. A detector with 0 lanes gets no page. Detectors
        /// come in name order from MaxLines.
        /// </summary>
        public void PrintStatistic(TsEvents events, DateTime? DateTimeFrom, DateTime? DateTimeTo)
        {
            StatisticReport report = new StatisticReport();

            foreach (KeyValuePair<string, int> lines in events.MaxLines)
            {
                var partitions = Math.Ceiling(lines.Value / 8.0);

                for (int i = 0; i < partitions; i++)
                {
                    StatisticReport.Page page = new StatisticReport.Page();
                    page.Columns.Add(StringResource.TYPE_EVENT);
                    // This blank second column sits above the row labels: group headers put their
                    // text in the first cell, data rows in the second.
                    page.Columns.Add("");

                    int startColumn = i * 8;
                    // For the second page of 10 lanes, start is 8 and end is Math.Min(16,10)=10,
                    // so only two lane columns are added.
                    int endColumn = Math.Min(startColumn + 8, lines.Value);

                    for (int numLine = startColumn; numLine < endColumn; numLine++)
                    {
                        var columnNumber = numLine + 1;
                        // Lane columns are labelled 1-based, matching the lane keys looked up in
                        // AddRowDataItem.
                        page.Columns.Add(Localization.FormatColumnName(columnNumber));
                    }

                    //traffic violations
                    page.Rows.Add(AddRowDataItem(StringResource.TRAFFIC_VIOLATIONS, page.Columns.Count));                    
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Violations.WrongDirection.AnalyticId), events.Violations.WrongDirection, lines, startColumn, endColumn));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Violations.RoadAccident.AnalyticId), events.Violations.RoadAccident, lines, startColumn, endColumn));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Violations.Overspeed.AnalyticId), events.Violations.Overspeed, lines, startColumn, endColumn));

                    // other events
                    page.Rows.Add(AddRowDataItem(StringResource.OTHER_EVENTS, page.Columns.Count));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Others.TrafficJam.AnalyticId), events.Others.TrafficJam, lines, startColumn, endColumn));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Others.VehicleStop.AnalyticId), events.Others.VehicleStop, lines, startColumn, endColumn));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Others.SpeedDecrease.AnalyticId), events.Others.SpeedDecrease, lines, startColumn, endColumn));
                    page.Rows.Add(AddRowDataItem(Localization.GetAnalyticName(events.Others.LostCargo.AnalyticId), events.Others.LostCargo, lines, startColumn, endColumn));

                    //number vehicles
                    page.Rows.Add(AddRowDataItem(StringResource.NUMBER_VEHICLES, page.Columns.Count));

                    // Each vehicle type gets a header row followed by one row per subtype, the
                    // subtype key serving as the label.
                    foreach (KeyValuePair<string, Dictionary<string, SubAnalytic>> type in events.Transit.VehicleTransit.Types)
                    {
                        page.Rows.Add(AddRowDataItem(type.Key, page.Columns.Count));

                        foreach (var subType in type.Value)
                        {
                            page.Rows.Add(AddRowDataItem(subType.Key, subType.Value, lines, startColumn, endColumn));
                        }
                    }

                    // Each page records the name of the detector it shows, so a detector split
                    // across pages names itself on each.
                    page.Detectors.Add(MainForm._SetupParams.GetTsName(lines.Key));

                    report.Body.Pages.Add(page);
                }
            }

            report.Header.Title = StringResource.TITLE_STATISTIC_REPORT;
            // The interval line is set only when both dates are given, and is shown in local time.
            if (DateTimeFrom.HasValue && DateTimeTo.HasValue)
            {
                report.Header.Interval = string.Format("{0} - {1}", DateTimeFrom.Value.ToLocalTime().ToString(), DateTimeTo.Value.ToLocalTime().ToString());
            }

            print(makeXML<StatisticReport>(report), "StatisticReport.rst");
        }

        /// <summary>
        /// The time is converted to local time, and Image stays null when the incident has no frame
        /// or encoding fails.
        /// </summary>
        public void PrintIncident(Incident incident)
        {
            var report = new IncidentReport();

            report.Header.Title = StringResource.TITLE_INCIDENT_REPORT;

            report.Body.Detector = MainForm._SetupParams.GetTsName(incident.tsId);
            report.Body.Time = incident.Time.ToLocalTime().ToString();
            report.Body.Lane = Localization.FormatColumnName(incident.Lane);
            report.Body.Analytic = Localization.GetAnalyticName(incident.AnalyticId);
            report.Body.Cam = Localization.FormatCamName(incident.CamId);
            report.Body.Image = encodeImage(incident.Image);
            report.Body.DetectorTitle = StringResource.DETECTOR_TITLE;
            report.Body.TimeTitle = StringResource.TIME_TITLE;
            report.Body.LaneTitle = StringResource.LANE_TITLE;
            report.Body.AnalyticTitle = StringResource.ANALYTIC_TITLE;
            report.Body.CamTitle = StringResource.CAM_TITLE;

            print(makeXML<IncidentReport>(report), "IncidentReport.rst");
        }

        /// <summary>
        /// Header row: the label in the first cell, then empty cells up to size, so size 10 gives
        /// the label and 9 blanks.
        /// </summary>
        private StatisticReport.RowData AddRowDataItem(string analyticName, int size)
        {
            StatisticReport.RowData data = new StatisticReport.RowData();
            data.Row = new List<string>();
            data.Row.Add(analyticName);

            for (int i = data.Row.Count; i < size; i++)
            {
                data.Row.Add(string.Empty);
            }

            return data;
        }

        /// <summary>
        /// Data row: an empty cell, the name, then one count per lane from startColumn to
        /// endColumn. The 0-based lane is turned into a 1-based key, and a missing detector or lane
        /// shows "0". The row length, 2+(end-start), equals the page's column count.
        /// </summary>
        private StatisticReport.RowData AddRowDataItem(string analyticName, SubAnalytic subAnalytic, KeyValuePair<string, int> lines, int startColumn, int endColumn)
        {
            StatisticReport.RowData data = new StatisticReport.RowData();
            data.Row = new List<string>();
            data.Row.Add(string.Empty);
            data.Row.Add(analyticName);

            for (int lane = startColumn; lane < endColumn; lane++)
            {
                var strCount = "0";
                var columnNumber = lane + 1;

                if (subAnalytic.Lanes.ContainsKey(lines.Key) && subAnalytic.Lanes[lines.Key].ContainsKey(columnNumber))
                {
                    strCount = subAnalytic.Lanes[lines.Key][columnNumber].ToString();
                }

                data.Row.Add(strCount);
            }

            return data;
        }

        /// <summary>
        /// The template path is relative, resolved against the viewer folder set as the working
        /// directory, and is followed by the quoted data file and the culture. The 64-bit viewer
        /// name is tried on a 64-bit OS, falling back to the plain name when absent. If starting
        /// fails, the temporary file is deleted and any error from deleting is ignored; if the
        /// start succeeds, the file stays for the viewer.
        /// </summary>
        private void print(string filename, string template)
        {
            try
            {         
                string cmdArgs = string.Format("\"{0}\" \"{1}\" {2}", Path.Combine(TEMPLATES_DIR, template), filename, IntellectSetting.Get().Culture);
                string viewerExe = Environment.Is64BitOperatingSystem ? VIEWER_EXE64 : VIEWER_EXE;
                string viewerPath = Path.Combine(path, viewerExe);

                if (!File.Exists(viewerPath)) viewerPath = Path.Combine(path, VIEWER_EXE);
               
                Process.Start(new ProcessStartInfo(viewerPath, cmdArgs) { WorkingDirectory = path});
            }
            catch (Exception)
            {
                try
                {
                    File.Delete(filename);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Path.GetTempFileName creates an empty file, so a null object yields the name of an empty
        /// file. The serializer is built for T, so r must be a T.
        /// </summary>
        private string makeXML<T>(Object r)
        {
            string filename = Path.GetTempFileName();

            if (r != null)
            {
                using (XmlWriter writer = XmlWriter.Create(filename, new XmlWriterSettings() { Indent = true }))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    xs.Serialize(writer, r);
                    writer.Close();
                }
            }

            return filename;
        }

        /// <summary>
        /// Copies the frame into a new Bitmap, saves the copy in the source frame's RawFormat and
        /// returns the bytes as base64; returns null for a null frame or on any exception.
        /// </summary>
        private string encodeImage(System.Drawing.Image frame)
        {
            try
            {
                if (frame != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (System.Drawing.Image img = new System.Drawing.Bitmap(frame))
                        {
                            img.Save(ms, frame.RawFormat);
                            return Convert.ToBase64String(ms.ToArray());
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
