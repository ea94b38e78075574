/*
 * Builds printable reports from tracer records or contact search rows, writes each report as
 * indented XML to a new temp file, and starts an external report viewer on that file with a
 * template name and the configured culture. The single-record, record-list and contact entry
 * points each pick their own report type and template. createReport and fillProtocol fill a
 * PrintReport, makeXML serializes it, and print launches the viewer. The temp file is deleted only
 * when launching fails; otherwise it is left for the viewer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DRAREREX.AppSetting;
using DRAREREX.CommonDataPackLibrary;
using DRAREREX.Misc.Database.Implementation;
using VehicleTracerCommon.Formatted;
using VehiclePlateSearch.Misc;


namespace VehicleTracerCommon.GUI
{
	public class TracerPrinter : ITracerPrinter
	{
		#region fields

		private const string VIEWER_DIR = "ReportViewer";
		private const string TEMPLATES_DIR = "Templates";
		/// <summary>
		/// Viewer folder: on a 64-bit OS it is under ModulesPath32, otherwise under ModulesPath.
		/// </summary>
		private string path
		{
			get
			{
				if (Environment.Is64BitOperatingSystem)
				{
					return Path.Combine(IntellectSetting.Get().ModulesPath32, VIEWER_DIR);
				}
				return Path.Combine(IntellectSetting.Get().ModulesPath, VIEWER_DIR);
			}
		}
		private const string VIEWER_EXE = "ReportViewer.exe";
		private const string VIEWER_EXE64 = "ReportViewer64.exe";

		#endregion

		#region ITracerPrinter Members
		/// <summary>
		/// When m is null, createReport returns null and the viewer still receives an empty temp
		/// file.
		/// </summary>
		public void Print(TracerGuiRecordAdapter m)
		{
			print(makeXML<PrintReport>(createReport(m)), "Details.rst");
		}

		/// <summary>
		/// A null or empty list also reaches the viewer as an empty temp file.
		/// </summary>
		public void Print(IList<TracerGuiRecordAdapter> l)
		{
			print(makeXML<PrintReport>(createReport(l)), "ListWithFrame.rst");
		}

		/// <summary>
		/// rows must be non-null. Each header alias is looked up by field name with First, which
		/// throws if that field is absent. Both images of every row are sent as Base64.
		/// </summary>
		public void Print(ContactRow[] rows, string searchNumber)
		{
			ContactReport report = new ContactReport
			{ 
				Header = { Title = TracerResource.ContactReportTitle + " (" + searchNumber + ")" },
				Body = { Source = {timestamp = DateTime.Now.ToString(), search_number = searchNumber},
							Table = {
								Head = {frame = new HeaderCell(SelectFieldManager.Instance.FieldsContacts.FldCollection.First( o => o.Name == "frame_image").Alias),
							            plate_image = new HeaderCell(SelectFieldManager.Instance.FieldsContacts.FldCollection.First(o => o.Name == "plate_image").Alias),
							            numbers_text = new HeaderCell(SelectFieldManager.Instance.FieldsContacts.FldCollection.First(o => o.Name == "numbers_text").Alias),
							            count = new HeaderCell(SelectFieldManager.Instance.FieldsContacts.FldCollection.First(o => o.Name == "count").Alias)
							           },
								    Rows = rows.Select( o => new ContactReport.ReportBody.ReportProtocol
									                             {
										                             Frame = Convert.ToBase64String(o.frame_image),
										                             PlateImage = Convert.ToBase64String(o.plate_image),
										                             Number = o.numbers_text,
										                             Count = o.count
									                             }).ToArray()
							}
						}
			};

			print(makeXML<ContactReport>(report), "Contacts.rst");
		}


		/// <summary>
		/// The viewer gets three arguments: "Templates\&lt;template&gt;" and the temp file path,
		/// each quoted, then the culture unquoted.
		/// </summary>
		private void print(string filename, string template)
		{
			try
			{
				string arguments = string.Format("\"{0}\" \"{1}\" {2}", Path.Combine(TEMPLATES_DIR, template), filename, IntellectSetting.Get().Culture);
				var name = Environment.Is64BitOperatingSystem ? VIEWER_EXE64 : VIEWER_EXE;
				string exe = Path.Combine(path, name);

				// If the 64-bit executable is missing, the 32-bit one in the same folder is used
				// instead.
				if (!File.Exists(exe))
					exe = Path.Combine(path, VIEWER_EXE);

				// The working directory is the viewer folder, so the relative Templates path
				// resolves there.
				ProcessStartInfo start = new ProcessStartInfo(exe, arguments) { WorkingDirectory = path };

				Process.Start(start);
			}
			catch
			{

				// Any launch failure removes the temp file. Errors from the delete are swallowed,
				// and the caller gets no signal of the failure.
				try
				{
					File.Delete(filename);
				}
				catch { }
			}
		}

		#endregion

        #region Create report-file

        private PrintReport createReport(TracerGuiRecordAdapter m)
        {
            if (m == null)
                return null;

            PrintReport r = new PrintReport
            {
                Header = { Title = TracerResource.ReportTitle }
            };

            var prot = new PrintReport.ReportBody.ReportProtocol();
            r.Body.Protocol = prot;

            fillProtocol(m, prot, true);

            return r;
        }

        /// <summary>
        /// Moves the stored blue value into red and red into blue, sets alpha to 0, and adds the
        /// result as a decimal string. Example: 0x00112233 becomes 0x00332211, which is added as
        /// "3351057". A null color adds nothing.
        /// </summary>
        private void addColor(List<OneField> colors, int? color, string label)
        {
            if (color.HasValue)
            {
                var oldCol = Color.FromArgb(color.Value);
                
                // create col with alpha
                Color newColor = Color.FromArgb(0, oldCol.B, oldCol.G, oldCol.R);
                colors.Add( new OneField(label, newColor.ToArgb().ToString()) );
            }
        }

        /// <summary>
        /// The full form, used for a single record, adds properties, date-time, plate colours and
        /// DB info when the alarm is an AlarmDB. The short form, used for list rows, only sets
        /// Date. Image, PlatePlace and SecondaryImage must be non-null, though the images they hold
        /// may be null.
        /// </summary>
        private void fillProtocol(TracerGuiRecordAdapter m, PrintReport.ReportBody.ReportProtocol p, bool full)
        {
            if (m != null)
            {
                p.Frame = encodeImage(m.Image.Image);

                p.PlatePlace = encodeImage(m.PlatePlace.Image);
                p.FramesSecondary = encodeImage(m.SecondaryImage.Image);
                AlarmDB db = m.Message.Alarm as AlarmDB;

                if (full)
                {
                    p.Properties = m.GetFields();
                    p.Date_Time = DateTimeFormatted.ToFormattedTime(m.Message.ReceivedTime);
                    p.PlateColors = new List<OneField>();
                    addColor(p.PlateColors, m.Message.PlateBgColor, TracerResource.PlateBgColorString);
                    addColor(p.PlateColors, m.Message.PlateColor, TracerResource.PlateColorString);

                    if (db != null)
                    {
                        p.DBInfo = m.GetDBInfo(false);
                    }
                }
                else
                    p.Date = DateTimeFormatted.ToFormattedTime(m.Message.ReceivedTime);

                p.Camera = m.DetectorName;
                p.Plate = m.Message.Plate;
                p.Speed = m.SpeedString;
                p.Country = m.Message.Country;
                p.Region = m.Message.PlateRegion;
                p.Direction = m.Message.Direction.ToString();
                p.Category = m.Message.Category;
                p.Comment = m.Message.Comments;
                p.CommentExtDb = m.Message.ExtDbComment;
                p.VehicleModel = m.Message.VehicleModel;
                p.VehicleColor = m.Message.VehicleColor;
                p.VehicleType = m.Message.VehicleType;
                p.VehicleBrand = m.Message.VehicleBrand;
                if (db != null)
                    p.Base = db.DBName;
            }
        }

        /// <summary>
        /// Null entries are skipped, and each remaining record becomes one short-form row.
        /// </summary>
        private PrintReport createReport(IList<TracerGuiRecordAdapter> l)
        {
            if (l == null || l.Count == 0)
                return null;

            var report = new PrintReport
            {
                Header = { Title = TracerResource.ProtocolReportTitle }
            };

            var table = new PrintReport.ReportBody.ReportTable();
            report.Body.Table = table;

            foreach (var m in l)
            {
                if (m != null)
                {
                    var prot = new PrintReport.ReportBody.ReportProtocol();
                    fillProtocol(m, prot, false);
                    report.Body.Table.Rows.Add(prot);
                }
            }
            return report;
        }

        /// <summary>
        /// The type argument T picks the serializer, since r is untyped. GetTempFileName already
        /// creates an empty file, so a null r still yields a valid, empty path.
        /// </summary>
        private string makeXML<T>(object r)
        {
            string filename = Path.GetTempFileName();
            if (r != null)
            {
                using (XmlWriter writer = XmlWriter.Create(filename, new XmlWriterSettings { Indent = true }))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    xs.Serialize(writer, r);
                    writer.Close();
                }
            }
            return filename;
        }

        /// <summary>
        /// Draws the image into a new Bitmap and saves that copy in the source's RawFormat. A null
        /// frame or any encoding error returns null, so that image is simply missing from the
        /// report.
        /// </summary>
        private string encodeImage(Image frame)
        {
            try
            {
                if (frame != null)
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    using (Image clone = new Bitmap(frame))
                    {
                        clone.Save(ms, frame.RawFormat);
                        return Convert.ToBase64String(ms.ToArray());
                    }
            }
            catch { }
            return null;
        }

        #endregion
    }
}
