/*
 * Tests the shared tracer library: criteria filters and their XML round trip, the filter dialog
 * model that turns selector controls into criteria, the alarm factory, the record adapter that
 * formats a message for display, the WinForms vehicle viewer and the report printer. Messages are
 * Moq mocks made by Message. Each test changes its fixed defaults only where a criterion must
 * fail. Passing runs a list through a filter and returns what the filter raised. The printer test
 * checks its output only through report files found in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using Moq;
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;
using Xunit;

namespace Tests
{
    public class VehicleTracerCommonTests
    {
        /// <summary>
        /// Builds a mock message whose every getter returns a fixed value. Id is a fresh GUID on
        /// each call, so messages made with equal arguments are still distinct, with distinct ids.
        /// The Alarm getter returns the factory's alarm for the same code as IntAlarmType, so the
        /// two agree.
        /// </summary>
        internal static ITracerMessage Message(string plate = "A123BC77", int speed = 72, int alarm = 0, bool accepted = false, IImageHolder frame = null)
        {
            var message = new Mock<ITracerMessage>();
            message.SetupGet(m => m.Id).Returns(Guid.NewGuid().ToString());
            message.SetupGet(m => m.Plate).Returns(plate);
            message.SetupGet(m => m.Country).Returns("RUS");
            message.SetupGet(m => m.Region).Returns("77");
            message.SetupGet(m => m.Speed).Returns(speed);
            message.SetupGet(m => m.IntAlarmType).Returns(alarm);
            message.SetupGet(m => m.Alarm).Returns(AlarmFactory.CreateAlarm(new AlarmCreateParams { AlarmCode = alarm }));
            message.SetupGet(m => m.IsAccepted).Returns(accepted);
            message.SetupGet(m => m.Direction).Returns(DirectionFactory.CreateDirection(2));
            message.SetupGet(m => m.ReceivedTime).Returns(new DateTime(2026, 12, 13, 10, 20, 30));
            message.SetupGet(m => m.FluidLevel).Returns(-1);
            // With no frame given, an empty holder is returned instead of null, so code that reads
            // Frame always finds an object.
            message.SetupGet(m => m.Frame).Returns(frame ?? new ImageHolder());
            message.SetupGet(m => m.SecondaryFrame).Returns(new ImageHolder());
            message.SetupGet(m => m.PlatePlace).Returns(new ImageHolder());
            return message.Object;
        }

        /// <summary>
        /// Makes a small 40 by 30 PNG in memory, for tests that need a frame holding a real image.
        /// </summary>
        internal static ImageHolder Picture()
        {
            using (var bitmap = new Bitmap(40, 30))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Rewinds the stream after saving, so the holder reads the PNG from its first byte
                // and not from the end.
                stream.Position = 0;
                return new ImageHolder(stream);
            }
        }

        /// <summary>
        /// Returns the list the filter raised in OnFilterMessageList for one batch, or null when
        /// the event was not raised. A handler is added on every call, so calling this twice on one
        /// filter leaves two handlers attached.
        /// </summary>
        private static List<ITracerMessage> Passing(Filter<ITracerMessage> filter, params ITracerMessage[] messages)
        {
            List<ITracerMessage> passed = null;
            filter.OnFilterMessageList += (s, e) => passed = e.Data;
            // The sender is null; the filter gets the list only through the event args.
            filter.ProcessTraceMessageList(null, new ContainingEventArgs<List<ITracerMessage>>(messages.ToList()));
            return passed;
        }

        [Fact]
        public void FilterPassesAndDropsMessagesAndFiltersTheSameWhenLoaded()
        {
            // All four criteria must hold, and of the five messages only pass meets them. The
            // plate B777OP lacks 123, speed 95 lies outside 60 to 90, alarm 4 is not the SPEED
            // kind, and the last message is accepted. The test relies on alarm code 1 being SPEED.
            var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
            filter.AddCriteria("Plate", FilterOperation.CONTAINS, "123");
            filter.AddCriteria("Speed", FilterOperation.Between, 60, 90);
            filter.AddCriteria("IntAlarmType", FilterOperation.EQUAL, (int)AlarmFactory.EAlarmType.SPEED);
            filter.AddCriteria("IsAccepted", FilterOperation.Equal, false);
            var pass = Message(alarm: 1);
            var messages = new[] { pass, Message(plate: "B777OP"), Message(speed: 95, alarm: 1), Message(alarm: 4), Message(alarm: 1, accepted: true) };

            Assert.Equal(new[] { pass }, Passing(filter, messages));

            // Serialize returns whether it succeeded and leaves the text in XML, which a second
            // serializer then reads back.
            var saved = new XmlStringSerializer<Filter<ITracerMessage>>();
            Assert.True(saved.Serialize(filter));
            var loaded = new XmlStringSerializer<Filter<ITracerMessage>>(saved.XML).Deserialize();
            // The loaded filter is given a criteria factory before use, as the constructor gives
            // one to a new filter. The same messages must then give the same single result.
            loaded.AttachCriteriesFactory(new RepositoryCriteries());
            Assert.Equal(new[] { pass }, Passing(loaded, messages));
        }

        [Fact]
        public void AlarmsThatAreNotTheEmptyOnePassTheNotEqualFilter()
        {
            var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
            // Message() has alarm code 0, which this filter treats as the empty alarm, so only the
            // code 4 message is kept.
            filter.AddCriteria("IntAlarmType", FilterOperation.NotEqual, AlarmFactory.EmptyAlarm().ToInt());
            var alarm = Message(alarm: 4);
            Assert.Equal(new[] { alarm }, Passing(filter, Message(), alarm));
        }

        [Fact]
        public void FilterDialogModelShowsAndMakesCriteria()
        {
            var settings = new TracerClientSettings();
            settings.AllDetectors["d1"] = new DetectorData { Id = "d1", Name = "North" };
            settings.AllDetectors["d2"] = new DetectorData { Id = "d2", Name = "South" };
            var plate = new FilterOperationSelectorStr { FieldName = "Plate" };
            var speed = new FilterOperationSelectorInt { FieldName = "Speed" };
            // The values handlers stand in for what the controls would hold: speed gives 60 and
            // 90, and the check list gives only d2 as checked.
            speed.OnFilterValuesNeeded += (s, e) => e.Values = new object[] { 60, 90 };
            var detectors = new FilterOperationSelectorCheck();
            detectors.OnFilterValuesNeeded += (s, e) => e.Values = new object[] { "d2" };
            var alarms = new FilterOperationSelectorEnum();
            // As the enum control does: the chosen item is the value.
            alarms.OnFilterValuesNeeded += (s, e) => e.Values = alarms.FilterEmpty ? null : alarms.SelectedFilter.Values;
            // This selector gets no values handler, so it supplies no values and adds no
            // criterion.
            var directions = new FilterOperationSelectorEnum();
            var holder = new FiltersHolder(settings, new List<IFilterElement> { plate, speed, detectors, alarms, directions });

            var old = new Filter<ITracerMessage>(new RepositoryCriteries());
            old.AddCriteria("IntAlarmType", FilterOperation.EQUAL, (int)AlarmFactory.EAlarmType.RED_LIGHT);
            old.AddCriteria("Speed", FilterOperation.BETWEEN, 60, 90);
            // Setup loads the old filter into the selectors. Detector names fill the check list,
            // the alarm selector takes EQUAL with RED_LIGHT, and speed takes BETWEEN. Plate has no
            // criterion in the old filter, so it stays empty.
            holder.Setup(old, detectors, alarms, directions);

            Assert.Equal(new[] { "North", "South" }, detectors.Items.Select(i => i.ToString()));
            Assert.Equal(FilterOperation.EQUAL, alarms.Operation);
            Assert.Equal((int)AlarmFactory.EAlarmType.RED_LIGHT, alarms.SelectedFilter.Values[0]);
            Assert.Equal(FilterOperation.BETWEEN, speed.Operation);
            Assert.True(plate.FilterEmpty);

            // Reading holder.Filter builds criteria from the selectors' current values. Empty
            // selectors add none, so plate and directions are absent, and the checked detectors
            // form one OR criterion.
            var made = holder.Filter._criteriaList.ToDictionary(c => c._field_name);
            Assert.Equal(new[] { "Speed", "DetectorId", "IntAlarmType" }, made.Keys);
            Assert.Equal(FilterOperation.OR, made["DetectorId"]._filter_operation);

            // After Reset, only the detector criterion is left.
            holder.Reset();
            Assert.Equal(new[] { "DetectorId" }, holder.Filter._criteriaList.Select(c => c._field_name));
        }

        [Fact]
        public void FactoryMakesEachAlarmKindWithItsSound()
        {
            // Each alarm kind must round-trip through its code and be empty only for NONE. Every
            // kind except NONE, MANUAL and RED_LIGHT must carry the sound passed in, and every
            // kind but NONE needs a non-empty text.
            foreach (AlarmFactory.EAlarmType kind in Enum.GetValues(typeof(AlarmFactory.EAlarmType)))
            {
                var alarm = AlarmFactory.CreateAlarm(new AlarmCreateParams { AlarmCode = (int)kind, Msg = Message(), Sound = "alarm.wav", OperatorName = "Ivanov" });
                Assert.Equal((int)kind, alarm.ToInt());
                Assert.Equal(kind == AlarmFactory.EAlarmType.NONE, alarm.IsEmpty);
                var withSound = alarm as IAlarmWithSound;
                bool sounded = kind != AlarmFactory.EAlarmType.NONE && kind != AlarmFactory.EAlarmType.MANUAL && kind != AlarmFactory.EAlarmType.RED_LIGHT;
                Assert.True(!sounded || (withSound != null && withSound.Sound == "alarm.wav"), kind.ToString());
                Assert.False(string.IsNullOrEmpty(alarm.ToString()) && kind != AlarmFactory.EAlarmType.NONE, kind.ToString());
            }
            // Code 1 with a message of speed 72 gives a reason that quotes that speed with its
            // unit.
            var speed = (Alarm)AlarmFactory.CreateAlarm(new AlarmCreateParams { AlarmCode = 1, Msg = Message(speed: 72) });
            Assert.Contains("72 km/h", speed.Reason);
        }

        [Fact]
        public void AdapterGivesFieldsWithLocalizedNamesAndFormattedValues()
        {
            // Alarm code 1 makes the adapter report the record as alarmed.
            var adapter = new TracerGuiRecordAdapter(Message(alarm: 1), new TracerClientSettings());
            // Fields are keyed by their localized label, so the resource strings below name the
            // rows they check.
            var fields = adapter.GetFields().ToDictionary(f => f.Label, f => f.Value);

            // Country RUS and region 77 from the mock are shown by name, and direction code 2 as
            // the resource text for it.
            Assert.Equal("Russia: Moscow", fields[TracerResource.CountryString]);
            Assert.Equal("72 km/h", fields[TracerResource.SpeedString]);
            Assert.Equal(TracerResource.DirectionToString, fields[TracerResource.DirectionString]);
            Assert.Contains("2026", fields[TracerResource.AlarmTimeString]);
            // Plate and speed are joined as the plate followed by the speed and its unit in
            // brackets.
            Assert.Equal("A123BC77 (72 km/h)", adapter.PlateAndSpeed);
            Assert.True(adapter.IsAlarmed);
        }

        [Fact]
        public void ViewersOpenWithAMessage()
        {
            using (var form = new Form())
            using (var viewer = new VehicleViewer { Dock = DockStyle.Fill })
            {
                form.Controls.Add(viewer);
                // The form is shown so the viewer gets window handles. DoEvents then lets it
                // handle what setting Message queued before the controls are searched.
                form.Show();
                viewer.Message = new TracerGuiRecordAdapter(Message(frame: Picture()), new TracerClientSettings());
                Application.DoEvents();
                // Find searches nested controls, so the grid and picture box are found wherever
                // the viewer places them. The grid must have more than three rows, and the picture
                // box must show the frame's image.
                var grid = viewer.Controls.Find("dataGridView1", true).OfType<DataGridView>().Single();
                Assert.True(grid.RowCount > 3);
                var picture = viewer.Controls.Find("pictureBox", true).OfType<PictureBox>().First();
                Assert.NotNull(picture.Image);
                form.Close();
            }
        }

        [Fact]
        public void PrinterHandsMessageAndContactsToTheReportViewer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ReportViewer");
            // Taken one second early, so a report written in the same second as the start is not
            // dropped by the write-time check.
            var started = DateTime.Now.AddSeconds(-1);
            var printer = new TracerPrinter();
            printer.Print(new TracerGuiRecordAdapter(Message(plate: "PRINT42"), new TracerClientSettings()));
            // The contact list is printed under the same plate, so both reports contain PRINT42
            // and one search finds them.
            printer.Print(new[] { new ContactRow { numbers_text = "K555KK", count = 3, frame_image = new byte[] { 1 }, plate_image = new byte[] { 2 } } }, "PRINT42");

            string[] reports = null;
            // Polls every 100 ms, for up to about ten seconds, until two recent reports mentioning
            // the plate exist; the folder may not exist until the first report is written.
            for (int i = 0; i < 100 && (reports == null || reports.Length < 2); i++)
            {
                Thread.Sleep(100);
                reports = Directory.Exists(folder)
                    ? Directory.GetFiles(folder).Where(f => File.GetLastWriteTime(f) >= started).Select(File.ReadAllText).Where(t => t.Contains("PRINT42")).ToArray()
                    : null;
            }
            // One report must name the details template and hold the plate in a number element.
            // The other must name the contacts template and hold the contact's plate and the text
            // Seen together.
            Assert.Contains(reports, r => r.Contains("Details.rst") && r.Contains("<number>PRINT42</number>"));
            Assert.Contains(reports, r => r.Contains("Contacts.rst") && r.Contains("<numbers_text>K555KK</numbers_text>") && r.Contains("Seen together"));
        }
    }
}
