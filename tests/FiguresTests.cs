/*
 * Edits figures the way the figure controls do, through BeginChange, Change and EndChange in
 * normalised frame coordinates, and compares contours as text. It also covers the XML round trip,
 * the video control's letterboxed frame rectangle, and mouse-drawn zones tied to selectable cells.
 * It ends with the zones dialog, which is driven from a WinForms timer because its load call does
 * not return until the form is closed. The timer callbacks inspect and click named controls, store
 * whatever they find in locals, and set DialogResult to close the form. The assertions run only
 * after the load call returns.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AreaSelector.Plugin;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using Figures;
using Figures.GUI;
using Figures.Implementation;
using Figures.Serialization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Figures edited by dragging through a figure system, as the figure controls drive them.
    /// </summary>
    public class FiguresTests
    {
        /// <summary>
        /// The grab tolerance in both axes. A point within 0.02 of a vertex or edge picks that
        /// vertex or edge.
        /// </summary>
        private static readonly Vertex Threshold = new Vertex(0.02, 0.02);

        /// <summary>
        /// A single Change between begin and end. With accept false, EndChange rolls the edit back.
        /// </summary>
        private static void Drag(IChangeableGeometry geometry, double x0, double y0, double x1, double y1, bool accept = true)
        {
            geometry.BeginChange(new Vertex(x0, y0), Threshold);
            geometry.Change(new Vertex(x1, y1), true);
            geometry.EndChange(accept);
        }

        private static string Text(IFigure figure)
        {
            // Formats with "0.##", so 1.0 prints as "1" and 0.25 prints as "0.25".
            return string.Join(" ", figure.Contour.Select(v => string.Format("({0:0.##},{1:0.##})", v.X, v.Y)));
        }

        [Fact]
        public void RectangleIsDrawnAndMovedByCornerEdgeAndWhole()
        {
            var system = new FigureSystem();
            system.OnNeedFigure += (s, e) => e.Figure = new RectangleFigure();
            // The system is empty, so the drag asks OnNeedFigure for a rectangle and draws it
            // corner to corner.
            Drag(system, 0.2, 0.2, 0.6, 0.5);
            var figure = system.Single();
            Assert.Equal("(0.2,0.2) (0.6,0.2) (0.6,0.5) (0.2,0.5)", Text(figure));

            // Grabbing the (0.6,0.5) corner moves only that corner's two edges.
            Drag(system, 0.6, 0.5, 0.7, 0.7);
            Assert.Equal("(0.2,0.2) (0.7,0.2) (0.7,0.7) (0.2,0.7)", Text(figure));
            Assert.Equal(MoveDirection.LEFT_RIGHT, system.GetMoveDirection(new Vertex(0.2, 0.4), Threshold));
            // The edge at x 0.2 moves only left and right, so the y of 0.9 is ignored.
            Drag(system, 0.2, 0.4, 0.1, 0.9);
            Assert.Equal("(0.1,0.2) (0.7,0.2) (0.7,0.7) (0.1,0.7)", Text(figure));
            // The whole figure stays inside the frame.
            Drag(system, 0.4, 0.4, 0.9, 0.5);
            // The delta is (0.5,0.1), which would put the right edge at 1.2. The move is cut to
            // 0.3 in x so the right edge stops at 1, while y shifts by the full 0.1.
            Assert.Equal("(0.4,0.3) (1,0.3) (1,0.8) (0.4,0.8)", Text(figure));
            // A rejected drag leaves the contour as it was.
            Drag(system, 0.5, 0.5, 0.1, 0.1, accept: false);
            Assert.Equal("(0.4,0.3) (1,0.3) (1,0.8) (0.4,0.8)", Text(figure));
        }

        [Fact]
        public void LineSnapsToTheAxes()
        {
            var line = new LineFigure();
            // The end is 0.02 off horizontal, so it snaps to y 0.1.
            Drag(line, 0.1, 0.1, 0.5, 0.12);
            Assert.Equal("(0.1,0.1) (0.5,0.1)", Text(line));
            // Regrabbing the end and pulling near vertical snaps x to the start's 0.1.
            Drag(line, 0.5, 0.1, 0.13, 0.6);
            Assert.Equal("(0.1,0.1) (0.1,0.6)", Text(line));
        }

        [Fact]
        public void SectoredBoxAndArrowAreDrawnAndEdited()
        {
            var box = new SectoredRectangleFigure();
            Drag(box, 0.2, 0.2, 0.6, 0.6);
            Assert.Equal("(0.2,0.2) (0.6,0.2) (0.6,0.6) (0.2,0.6)", Text(box));
            Assert.Equal(SectoredRectangleFigure.RAY_COUNT, box.Rays.Count);
            Assert.NotEmpty(box.GetSectorPoints(1));
            // Grabbed on the right edge, so only x changes, from 0.6 to 0.8.
            Drag(box, 0.6, 0.3, 0.8, 0.35);
            Assert.Equal("(0.2,0.2) (0.8,0.2) (0.8,0.6) (0.2,0.6)", Text(box));

            var arrow = new DirectionFigure();
            // The shaft snaps horizontal, exactly as LineFigure does.
            Drag(arrow, 0.1, 0.5, 0.6, 0.52);
            var contour = arrow.Contour;
            Assert.Equal(4, contour.Count);
            // The first 19 characters are the two shaft points. The other two contour points are
            // the head, behind the tip.
            Assert.Equal("(0.1,0.5) (0.6,0.5)", Text(arrow).Substring(0, 19));
            Assert.True(contour[2].X < 0.6 && contour[3].X < 0.6);
        }

        [Fact]
        public void PolygonIsDrawnByClicksAndAnIntersectingMoveIsRolledBack()
        {
            var polygon = new PolyLineFigure();
            polygon.BeginChange(new Vertex(0.1, 0.1), Threshold);
            // The pending vertex follows the cursor to each next click; a click on the first closes.
            foreach (var point in new[] { new Vertex(0.5, 0.1), new Vertex(0.5, 0.5), new Vertex(0.1, 0.5), new Vertex(0.1, 0.1) })
            {
                // Each Change moves the pending vertex and each BeginChange places it. Clicking
                // back on (0.1,0.1) closes the polygon without repeating that point.
                polygon.Change(point, true);
                polygon.BeginChange(point, Threshold);
            }
            Assert.Equal(EditMode.NORMAL, polygon.EditMode);
            Assert.Equal("(0.1,0.1) (0.5,0.1) (0.5,0.5) (0.1,0.5)", Text(polygon));

            // Moving (0.1,0.1) to (0.7,0.3) makes the edge from (0.1,0.5) cross the edge at x 0.5
            // near y 0.37, so the move is rolled back.
            Drag(polygon, 0.1, 0.1, 0.7, 0.3);
            Assert.Equal("(0.1,0.1) (0.5,0.1) (0.5,0.5) (0.1,0.5)", Text(polygon));
            // This move crosses no edge and is kept.
            Drag(polygon, 0.1, 0.1, 0.2, 0.05);
            Assert.Equal("(0.2,0.05) (0.5,0.1) (0.5,0.5) (0.1,0.5)", Text(polygon));
        }

        [Fact]
        public void FiguresAreWrittenToXmlAndReadBack()
        {
            var rectangle = new RectangleFigure { Id = "zone1", Caption = "Zone 1", Guid = System.Guid.NewGuid() };
            // The corners are given in reverse order. The test checks only that the contour
            // survives the round trip unchanged.
            rectangle.Setup(new[] { new Vertex(0.6, 0.5), new Vertex(0.2, 0.1) }.ToList());
            var quadrilateral = new QuadrilateralFigure { Id = "ruler1" };
            quadrilateral.Setup(new[] { new Vertex(0.1, 0.1), new Vertex(0.4, 0.1), new Vertex(0.5, 0.4), new Vertex(0, 0.4) }.ToList());
            // Both figures are written to XML, then read back in the same order.
            var xml = XmlStringSerializer<FiguresData>.ToXML(FigureFactory.FiguresToData(new IFigure[] { rectangle, quadrilateral }));

            var read = FigureFactory.FiguresFromData(new XmlStringSerializer<FiguresData>(xml).Deserialize());
            Assert.IsType<RectangleFigure>(read[0]);
            Assert.Equal(new[] { "zone1", "ruler1" }, read.Select(f => f.Id));
            Assert.Equal(rectangle.Guid, read[0].Guid);
            Assert.Equal("Zone 1", read[0].Caption);
            Assert.Equal(Text(rectangle), Text(read[0]));
            Assert.Equal(Text(quadrilateral), Text(read[1]));
        }

        [Fact]
        public void VideoShowsFramesLetterboxedUntilStopped()
        {
            using (var form = new Form { ClientSize = new Size(439, 405) })
            {
                var video = new VideoControl { Dock = DockStyle.Fill };
                form.Controls.Add(video);
                form.Show();
                video.Setup("127.0.0.1", "1", "CAM", string.Empty, null);
                video.Start();
                var watch = Stopwatch.StartNew();
                while (!video.HasFrame && watch.Elapsed.TotalSeconds < 10)
                    Application.DoEvents();
                video.Stop();
                Assert.True(video.HasFrame);
                Assert.Equal(new Size(320, 240), video.OriginalImageSize);
                // A 320x240 image in 439x405 scales to 439x329 (439 * 240 / 320 = 329.25). It is
                // centred with (405 - 329) / 2 = 38 px above.
                Assert.Equal(new Rectangle(0, 38, 439, 329), video.FrameRectangle);
            }
        }
    
        [Fact]
        public void TrapeziumTurnsAboutItsCenterWhenGrabbedInside()
        {
            var trapezium = new TrapeziumFigure();
            trapezium.Setup(new[] { new Vertex(0.4, 0.4), new Vertex(0.6, 0.4), new Vertex(0.6, 0.6), new Vertex(0.4, 0.6) }.ToList());
            // The grab is inside, 0.05 right of the centre (0.5,0.5), so the drag turns the figure
            // and sets the radius to 0.05.
            trapezium.BeginChange(new Vertex(0.55, 0.5), Threshold);
            trapezium.Change(new Vertex(0.5, 0.55), true);
            Assert.Equal(0.05, trapezium.RotationRadius, 6);
            Assert.Equal(2, trapezium.SecondaryContour.Count);
            trapezium.EndChange(true);
            // Moving to 0.05 below the centre turns the figure 90 degrees. (0.4,0.4) becomes
            // (0.6,0.4), and each other vertex shifts round one place.
            Assert.Equal("(0.6,0.4) (0.6,0.6) (0.4,0.6) (0.4,0.4)", Text(trapezium));
            Assert.Equal(0, trapezium.RotationRadius);
        }

        /// <summary>
        /// Exposes the protected mouse handlers so a drag can be simulated without a window.
        /// </summary>
        private sealed class Area : AreaVideoControl
        {
            public void Drag(Point from, Point to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            }
        }

        /// <summary>
        /// Names match figure ids. NONE has no cell and serves as the "nothing removed" value.
        /// </summary>
        private enum Zone { NONE, FIRST, SECOND }

        [Fact]
        public void ZonesAreDrawnWithTheMouseForTheSelectedCellAndRemovedWithIt()
        {
            using (var area = new Area { Size = new Size(400, 300) })
            {
                var first = new FigureCell { Text = "Zone 1" };
                var second = new FigureCell { Text = "Zone 2" };
                var controller = new FigureController<Zone>(new System.Collections.Generic.Dictionary<Zone, ICell> { { Zone.FIRST, first }, { Zone.SECOND, second } }, area);
                controller.OnNeedFigure += (s, e) => e.Figure = new QuadrilateralFigure();
                var removed = Zone.NONE;
                controller.OnRemoveFigure += (s, e) => removed = e.Data;
                area.Figures.IgnoreUnselectedFigures = true;

                first.IsSelected = true;
                // The pixel drag from (40,30) to (200,150) in 400x300 spans (0.1,0.1) to
                // (0.5,0.5). The quadrilateral drawn there has its top edge inset to 0.2 through
                // 0.4.
                area.Drag(new Point(40, 30), new Point(200, 150));
                var zone = controller[Zone.FIRST];
                Assert.Equal("(0.2,0.1) (0.4,0.1) (0.5,0.5) (0.1,0.5)", Text(zone));
                // The new zone takes its caption and Guid from the selected cell.
                Assert.Equal("Zone 1", zone.Caption);
                Assert.Equal(first.Guid, zone.Guid);
                Assert.True(area.Figures.IsSelected(zone));

                // Selecting one cell clears the other, and with it the selection of that cell's
                // zone.
                second.IsSelected = true;
                Assert.False(first.IsSelected);
                Assert.False(area.Figures.IsSelected(zone));
                var drawn = new System.Collections.Generic.List<IFigure>();
                area.OnDrawFigure += (s, e) => drawn.Add(e.Figure);
                using (var bitmap = new Bitmap(400, 300))
                    area.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 300));
                // The unselected zone is still drawn.
                Assert.Equal(new[] { zone }, drawn);

                // The first cell's remove button removes its zone and reports FIRST.
                first.Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(Zone.FIRST, removed);
                Assert.Empty(area.Figures);

                // A zone whose id has no cell is dropped, as an unknown id is.
                controller.Setup(new[] { Quadrilateral("NONE", 0.2), Quadrilateral("SECOND", 0.5) });
                // "NONE" parses to a Zone value but has no cell, so only SECOND is kept.
                Assert.Equal(new[] { "SECOND" }, controller.Figures.Select(f => f.Id));
            }
        }
    
        private static string Figures64(params IFigure[] figures)
        {
            // The form in which the plug-in message carries figures, XML encoded as Base64.
            return StringEncoder.EncodeBase64(XmlStringSerializer<FiguresData>.ToXML(FigureFactory.FiguresToData(figures)));
        }

        private static IFigure Quadrilateral(string id, double x)
        {
            var figure = new QuadrilateralFigure { Id = id };
            // A quadrilateral with its top edge from x to x + 0.2 at y 0.1 and its bottom edge
            // from x - 0.1 to x + 0.3 at y 0.4.
            figure.Setup(new[] { new Vertex(x, 0.1), new Vertex(x + 0.2, 0.1), new Vertex(x + 0.3, 0.4), new Vertex(x - 0.1, 0.4) }.ToList());
            return figure;
        }

        [Fact]
        public void ZoneDialogShowsTheZonesOverVideoAndWritesTheSettingsGrid()
        {
            var zones = new[] { Quadrilateral("FIRST", 0.2), Quadrilateral("THIRD", 0.5) };
            var message = new Msg((string)null);
            message.SetParam(ZonesPlugin.CAMERA_IP, "127.0.0.1");
            message.SetParam(ZonesPlugin.CAMERA_ID, "1");
            message.SetParam(ZonesPlugin.AREA, Figures64(zones));
            message.SetParam(ZonesPlugin.AREA_RULER, Figures64(Quadrilateral("SECOND", 0.3)));
            // The settings for FIRST, with SECOND as its ruler and a width of 3 that the grid edit
            // changes.
            message.SetParam(ZonesPlugin.ZONE_PARAMS, "{\"FIRST\":{\"id\":\"FIRST\",\"direction\":\"to_camera\",\"ruler\":\"SECOND\",\"width\":\"3\",\"height\":\"2\"}}");
            bool hadFrames = false;
            string startText = null, direction = null;
            int cells = 0, ticks = 0;
            System.Exception failure = null;
            // The timer ticks while the dialog's load call runs its form. This callback does the
            // UI work and then closes the form.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<AreaSelector.GUI.DT_ServerZonesForm>().FirstOrDefault();
                var video = (VideoControl)form?.Controls.Find("areaVideoControl", true).Single();
                // Returns while no form or video control exists yet. Once the control exists, it
                // waits up to 50 ticks of 200 ms for a frame and then goes on either way.
                if (video == null || !video.HasFrame && ++ticks < 50)
                    return;
                timer.Stop();
                hadFrames = video.HasFrame;
                try
                {
                    // Counts the cells in both tables of the form, 8 in all.
                    cells = form.Controls.Find("tableLayoutPanel9", true).Concat(form.Controls.Find("tableLayoutPanel5", true)).SelectMany(t => t.Controls.OfType<FigureCell>()).Count();
                    var start = (Button)form.Controls.Find("btnStart", true).Single();
                    // Video is running, so the click stops it and the button then offers to start
                    // it.
                    start.PerformClick();
                    startText = start.Text;
                    var tabs = (TabControl)form.Controls.Find("tabControl1", true).Single();
                    tabs.SelectedIndex = 2;
                    var grid = (DataGridView)form.Controls.Find("dataGridView1", true).Single();
                    // Tab 2 holds the settings grid. Column 1 shows the direction's display text,
                    // and column 3, the width, is set to 4.
                    direction = (string)grid.Rows[0].Cells[1].Value;
                    grid.Rows[0].Cells[3].Value = "4";
                    tabs.SelectedIndex = 0;
                }
                catch (System.Exception error)
                {
                    // An exception here would not reach the test's thread, so it is kept and
                    // asserted after the form closes.
                    failure = error;
                }
                form.DialogResult = DialogResult.OK;
            };
            timer.Start();
            var plugin = new ZonesPlugin();
            plugin.OnPanelLoad(message.ToString());
            timer.Dispose();
            var saved = new Msg(plugin.OnPanelSave());

            Assert.True(hadFrames);
            Assert.Null(failure);
            Assert.Equal(8, cells);
            Assert.Equal("Start video", startText);
            Assert.Equal("To camera", direction);
            Assert.Contains("\"FIRST\":{\"id\":\"FIRST\",\"direction\":\"to_camera\",\"ruler\":\"SECOND\",\"width\":\"4\",\"height\":\"2\"}", saved.GetParam(ZonesPlugin.ZONE_PARAMS));
            var read = FigureFactory.FiguresFromData(new XmlStringSerializer<FiguresData>(saved.GetParamFromBase64(ZonesPlugin.AREA)).Deserialize());
            // Sorted before comparing, so the order the plug-in saves the zones in does not
            // matter.
            Assert.Equal(zones.Select(Text).OrderBy(t => t), read.Select(Text).OrderBy(t => t));
            // FIRST and THIRD get the captions of their cells.
            Assert.Equal(new[] { "Zone 1", "Zone 3" }, read.Select(f => f.Caption).OrderBy(c => c));

            // OK without opening the settings tab keeps the settings.
            var again = new ZonesPlugin();
            var ok = new Timer { Interval = 200 };
            ok.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<AreaSelector.GUI.DT_ServerZonesForm>().FirstOrDefault();
                if (form == null)
                    return;
                ok.Stop();
                form.DialogResult = DialogResult.OK;
            };
            ok.Start();
            // Closed with OK at once, without opening the settings tab. The saved width of 4 must
            // still come back.
            again.OnPanelLoad(saved.ToString());
            ok.Dispose();
            Assert.Contains("\"FIRST\":{\"id\":\"FIRST\",\"direction\":\"to_camera\",\"ruler\":\"SECOND\",\"width\":\"4\",\"height\":\"2\"}", new Msg(again.OnPanelSave()).GetParam(ZonesPlugin.ZONE_PARAMS));
        }
    }
}
