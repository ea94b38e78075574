/*
 * Lets the user draw up to four quadrilateral zones and four ruler shapes over one camera's video,
 * and attach per-zone settings that travel as JSON. Two FigureController instances each own four
 * FigureCell slots and one video control. Each creates figures on request and reports removals,
 * which the form records in _showed and _showedRuler. The settings tab's grid is where zone
 * settings are edited: fillPageSettings copies _jsonParams into rows for shown zones, and saveJson
 * rebuilds _jsonParams from the rows when the tab is left or getJson runs. SetMsgParams reads the
 * zones the controller holds, so it belongs after Setup.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Figures;
using Figures.GUI;
using Figures.Implementation;
using DRAREREX.LocalizationForm;
using DRAREREX.Misc;

namespace AreaSelector.GUI
{
    public partial class DT_ServerZonesForm : Form
    {
        /// <summary>
        /// Wire value written for a zone whose grid direction is empty or is not one of the listed
        /// display texts.
        /// </summary>
        private const string DEFAULT_DIRECTION_VALUE = "both";

        /// <summary>
        /// One JSON entry per zone; JavaScriptSerializer writes these public fields under their own
        /// names, and every value is kept as text, width and height included.
        /// </summary>
        public class ZoneParams
        {
            public string id;
            public string direction;
            public string ruler;
            public string width;
            public string height;
        }

        /// <summary>
        /// Slots of the four cells in each controller; NONE has no entry in _showed or
        /// _showedRuler, so indexing either with it throws KeyNotFoundException.
        /// </summary>
        private enum EFigure
        {
            NONE, FIRST, SECOND, THIRD, FOURTH
        }

        /// <summary>
        /// True for a slot while its zone figure exists; only slots marked true get a row in the
        /// settings grid.
        /// </summary>
        private Dictionary<EFigure, bool> _showed;
        /// <summary>
        /// Same bookkeeping for the ruler slots, set by onNeedFigureRuler and cleared by
        /// onRemoveFigureRuler.
        /// </summary>
        private Dictionary<EFigure, bool> _showedRuler;

        /// <summary>
        /// saveJson keys entries by figure Id, while fillPageSettings and onRemoveFigure look them
        /// up by slot name such as "FIRST", so stored values reach the grid only where the two
        /// match.
        /// </summary>
        private Dictionary<string, ZoneParams> _jsonParams;
        private FigureController<EFigure> _controller;
        private FigureController<EFigure> _controllerRuler;

        /// <summary>
        /// Running flags that decide whether the next button press starts or stops each video view.
        /// </summary>
        private bool _btStartVideoRuler;
        private bool _btStartVideo;

        /// <summary>
        /// Maps the localized text shown in the direction column to the value stored in JSON; keys
        /// come from StringResource, so two identical localized texts make the initializer throw
        /// ArgumentException on the duplicate key.
        /// </summary>
        private Dictionary<string, string> _directionVales;

        /// <summary>
        /// Set while the settings tab is selected; tells getJson the grid already holds current
        /// edits and must not be refilled from _jsonParams.
        /// </summary>
        private bool _needSaveZoneParams;

        /// <summary>
        /// Localized display text for "both", read from resources at construction; getDirectionKey
        /// returns it when a stored value has no match.
        /// </summary>
        private string DEFAULT_DIRECTION_KEY;

        public DT_ServerZonesForm()
        {
            // Must run first, because the cells and video controls used below are created here.
            InitializeComponent();
            UILocalizer.Get().Localize(this);
            _btStartVideo = false;
            _btStartVideoRuler = false;
            _needSaveZoneParams = false;
            DEFAULT_DIRECTION_KEY = StringResource.both;
            _directionVales = new Dictionary<string, string>
                              {
                                  { DEFAULT_DIRECTION_KEY, DEFAULT_DIRECTION_VALUE },
                                  { StringResource.from_camera, "from_camera" },
                                  { StringResource.to_camera, "to_camera" }
                              };
            _showed = new Dictionary<EFigure, bool>
                      {
                          { EFigure.FIRST,  false },
                          { EFigure.SECOND, false },
                          { EFigure.THIRD,  false },
                          { EFigure.FOURTH, false }
                      };
            // Each slot maps to its cell on the zones tab; the controller reports slots back
            // through NeedFigureArgs.FigureType and ContainingEventArgs.Data.
            var cells = new Dictionary<EFigure, ICell>
                        {
                            { EFigure.FIRST,  firstZone  },
                            { EFigure.SECOND, secondZone },
                            { EFigure.THIRD,  thirdZone  },
                            { EFigure.FOURTH, fourthZone }
                        };

            _controller = new FigureController<EFigure>(cells, areaVideoControl);
            _controller.OnNeedFigure += onNeedFigure;
            _controller.OnRemoveFigure += onRemoveFigure;

            _showedRuler = new Dictionary<EFigure, bool>
                           {
                               { EFigure.FIRST,  false },
                               { EFigure.SECOND, false },
                               { EFigure.THIRD,  false },
                               { EFigure.FOURTH, false }
                           };
            var cellsRuler = new Dictionary<EFigure, ICell>
                             {
                                 { EFigure.FIRST,  firstZoneRuler  },
                                 { EFigure.SECOND, secondZoneRuler },
                                 { EFigure.THIRD,  thirdZoneRuler  },
                                 { EFigure.FOURTH, fourthZoneRuler }
                             };

            _controllerRuler = new FigureController<EFigure>(cellsRuler, areaVideoControlRuler);
            _controllerRuler.OnNeedFigure += onNeedFigureRuler;
            _controllerRuler.OnRemoveFigure += onRemoveFigureRuler;

            // Pen colors are chosen per draw call: green outlines for zones, yellow for rulers.
            areaVideoControl.OnDrawFigure += onDrawFigure;
            areaVideoControl.Figures.IgnoreUnselectedFigures = true;

            areaVideoControlRuler.OnDrawFigure += onDrawFigureRuler;
            areaVideoControlRuler.Figures.IgnoreUnselectedFigures = true;

            // Starts empty so fillPageSettings and onRemoveFigure can run before SetMsgParams
            // supplies data.
            _jsonParams = new Dictionary<string, ZoneParams>();
        }

        /// <summary>
        /// Points both video controls at the same ip and camera, and loads the existing zones and
        /// rulers into their controllers.
        /// </summary>
        public void Setup(string ip, string camera, IFigure[] figures, IFigure[] figuresRuler, string caption)
        {
            areaVideoControl.Setup(ip, camera, null);
            areaVideoControlRuler.Setup(ip, camera, null);
            _controller.Setup(figures);
            _controllerRuler.Setup(figuresRuler);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The DesignMode check keeps the designer from starting video; at run time both views
            // start as soon as the form loads.
            if (!DesignMode)
            {
                startVideo();
                startVideoRuler();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Both views stop on closing, whatever the dialog result.
            if (!DesignMode)
            {
                stopVideo();
                stopVideoRuler();
            }
        }

        /// <summary>
        /// Reads the controller on each access, so the array reflects zones added or removed while
        /// the dialog is open.
        /// </summary>
        public IFigure[] Figures
        {
            get { return _controller.Figures; }
        }

        public IFigure[] FiguresRuler
        {
            get { return _controllerRuler.Figures; }
        }

        private void onRemoveFigureRuler(object sender, ContainingEventArgs<EFigure> e)
        {
            var eFigure = e.Data;
            _showedRuler[eFigure] = false;
        }

        /// <summary>
        /// Keeps the stored entry and its id but blanks its settings, so a zone redrawn in the same
        /// slot starts with empty fields; the new ZoneParams is discarded, because TryGetValue sets
        /// z to null on a miss.
        /// </summary>
        private void onRemoveFigure(object sender, ContainingEventArgs<EFigure> e)
        {
            var eFigure = e.Data;
            _showed[eFigure] = false;
            if (_jsonParams != null)
            {
                ZoneParams z = new ZoneParams();
                _jsonParams.TryGetValue(eFigure.ToString(), out z);
                if (z != null)
                {
                    z.direction = string.Empty;
                    z.ruler = string.Empty;
                    z.width = string.Empty;
                    z.height = string.Empty;
                }
            }
        }

        private void onNeedFigure(object sender, FigureController<EFigure>.NeedFigureArgs e)
        {
            // Each slot gets a QuadrilateralFigure; marking it shown gives it a row the next time
            // the settings grid is filled.
            e.Figure = new QuadrilateralFigure();
            _showed[e.FigureType] = true;
        }

        private void onNeedFigureRuler(object sender, FigureController<EFigure>.NeedFigureArgs e)
        {
            e.Figure = new QuadrilateralFigure();
            _showedRuler[e.FigureType] = true;
        }

        private void onDrawFigureRuler(object sender, DrawFigureEventArgs e)
        {
            drawFigure(sender, e, Color.Yellow);
        }

        private void onDrawFigure(object sender, DrawFigureEventArgs e)
        {
            drawFigure(sender, e, Color.MediumSpringGreen);
        }

        /// <summary>
        /// Builds a fresh pen and brushes on each call: a 2-pixel outline in the given color, a
        /// blue fill at alpha 64 of 255 (about a quarter opaque), and white text.
        /// </summary>
        private void drawFigure(object sender, DrawFigureEventArgs e, Color colorPen)
        {
            e.Colors = new PenBrush
                       {
                           Pen = new Pen(colorPen, 2),
                           Brush = new SolidBrush(Color.FromArgb(64, Color.Blue)),
                           TextBrush = Brushes.White
                       };
        }

        /// <summary>
        /// Rebuilds _jsonParams from scratch, so entries for zones no longer present are dropped.
        /// </summary>
        private void saveJson()
        {
            if (_jsonParams != null)
            {
                _jsonParams.Clear();
            }
            else
            {
                _jsonParams = new Dictionary<string, ZoneParams>();
            }

            // Grid row i is read for figure i; a row that does not exist yields empty strings,
            // which become direction "both" and ruler "" unless some ruler has an empty caption.
            for (int i = 0; i < Figures.Length; i++)
            {
                ZoneParams p = new ZoneParams();
                p.id = Figures[i].Id;
                // The grid holds display text, but the stored value is the wire value; for
                // example, the to_camera text becomes "to_camera".
                p.direction = getDirectionValue(getdataGridViewCellValue(i, 1));
                // Rulers are stored by id but found by caption, and if captions repeat the first
                // match wins.
                p.ruler = getRulerIdByCaption(getdataGridViewCellValue(i, 2));
                p.width = getdataGridViewCellValue(i, 3);
                p.height = getdataGridViewCellValue(i, 4);
                _jsonParams[p.id] = p;
            }
        }

        /// <summary>
        /// If the settings tab is not open, the grid is first filled from the stored entries. The
        /// stored entries are then rebuilt from the grid before serializing. An example of
        /// one entry is {"id":…,"direction":"both","ruler":"","width":"","height":""}.
        /// </summary>
        public string getJson()
        {
            if (!_needSaveZoneParams)
            {
                fillPageSettings();
            }
            saveJson();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(_jsonParams);
        }

        /// <summary>
        /// Scans the ruler figures in order; the first one with this caption gives its id, and no
        /// match gives an empty string.
        /// </summary>
        private string getRulerIdByCaption(string caption)
        {
            foreach (IFigure figure in FiguresRuler)
            {
                if (figure.Caption == caption)
                {
                    return figure.Id;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Reverse lookup; an unknown or removed ruler id returns empty, which
        /// setdataGridViewCellValue skips, leaving the ruler cell blank.
        /// </summary>
        private string getRulerCaptionById(string id)
        {
            foreach (IFigure figure in FiguresRuler)
            {
                if (figure.Id == id)
                {
                    return figure.Caption;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Display text to wire value; any unmatched text, empty included, gives "both".
        /// </summary>
        private string getDirectionValue(string direction)
        {
            string value = string.Empty;
            if (_directionVales.TryGetValue(direction, out value))
            {
                return value;
            }
            return DEFAULT_DIRECTION_VALUE;
        }

        /// <summary>
        /// Wire value to display text, found by scanning the values; "from_camera" yields the
        /// StringResource.from_camera text, and empty or unknown yields the localized "both".
        /// </summary>
        private string getDirectionKey(string direction)
        {
            foreach (KeyValuePair<string, string> pair in _directionVales)
            {
                if (pair.Value == direction)
                {
                    return pair.Key;
                }
            }
            return DEFAULT_DIRECTION_KEY;
        }
        
        /// <summary>
        /// Replaces the stored settings only when json is non-empty. It then marks the slot of each
        /// zone the controller currently holds as shown, so those zones get grid rows.
        /// </summary>
        public void SetMsgParams(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                _jsonParams = serializer.Deserialize<Dictionary<string, ZoneParams>>(json);
            }

            for (int i = 0; i < Figures.Length; i++)
            {
                var type = _controller.GetFigureType(Figures[i]);
                _showed[type] = true;
            }
        }

        /// <summary>
        /// Returns an empty string when the row or column is out of range or the cell value is
        /// null, since any exception is swallowed.
        /// </summary>
        private string getdataGridViewCellValue(int row, int call)
        {
            string cellText = string.Empty;
            try
            {
                cellText = dataGridView1.Rows[row].Cells[call].Value.ToString();
            }
            catch (Exception)
            {

            }
            return cellText;
        }

        /// <summary>
        /// Empty text is not written, so the cell keeps its previous value; after Rows.Clear in
        /// fillPageSettings that means a blank cell.
        /// </summary>
        private void setdataGridViewCellValue(int row, int call, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                dataGridView1.Rows[row].Cells[call].Value = text;
            }
        }

        /// <summary>
        /// Writes the idx-th direction item into the cell whatever column call names; a negative
        /// idx leaves the cell unchanged.
        /// </summary>
        private void setdataGridViewCellIndex(int row, int call, int idx)
        {
            if (idx >= 0)
            {
                dataGridView1.Rows[row].Cells[call].Value = ColumnDirection.Items[idx];
            }
        }

        /// <summary>
        /// Items are loaded before fillPageSettings writes cell values, so every value written to a
        /// combo cell is one of its items.
        /// </summary>
        private void initColumns()
        {
            initColumnZone();
            initColumnRuler();
            initColumnDirection();
        }

        private void initColumnZone()
        {
            ColumnZone.Items.Clear();
            foreach (IFigure figure in Figures)
            {
                ColumnZone.Items.Add(figure.Caption);
            }
        }

        private void initColumnRuler()
        {
            ColumnRuler.Items.Clear();
            // The leading empty item lets a zone have no ruler.
            ColumnRuler.Items.Add(string.Empty);
            foreach (IFigure figure in FiguresRuler)
            {
                ColumnRuler.Items.Add(figure.Caption);
            }
        }

        private void initColumnDirection()
        {
            ColumnDirection.Items.Clear();
            foreach (KeyValuePair<string, string> pair in _directionVales)
            {
                ColumnDirection.Items.Add(pair.Key);
            }
        }

        /// <summary>
        /// Entering the settings tab refills the grid from _jsonParams; leaving it copies the grid
        /// back once and clears the flag, so switches between the other two tabs do nothing.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPageSettings)
            {
                fillPageSettings();
                _needSaveZoneParams = true;
            }
            else
            {
                if (_needSaveZoneParams)
                {
                    saveJson();
                    _needSaveZoneParams = false;
                }
            }
        }

        private void fillPageSettings()
        {
            // Rows are cleared before column items are reloaded, so no cell still holds a value
            // that is being removed from the items.
            dataGridView1.Rows.Clear();
            initColumns();

            foreach (IFigure figure in Figures)
            {
                var type = _controller.GetFigureType(figure);
                // Throws KeyNotFoundException if the controller reports NONE for a zone.
                if (_showed[type])
                {
                    int row = dataGridView1.Rows.Add();
                    setdataGridViewCellValue(row, 0, figure.Caption);
                    if (_jsonParams != null)
                    {
                        ZoneParams p = new ZoneParams();
                        // Looks up by slot name, e.g. "SECOND"; on a miss p becomes null and the
                        // row keeps only its caption.
                        _jsonParams.TryGetValue(type.ToString(), out p);
                        if (p != null)
                        {
                            setdataGridViewCellValue(row, 1, getDirectionKey(p.direction));
                            setdataGridViewCellValue(row, 2, getRulerCaptionById(p.ruler));
                            setdataGridViewCellValue(row, 3, p.width);
                            setdataGridViewCellValue(row, 4, p.height);
                        }
                    }
                }
            }
        }

        private void btnStartRuler_Click(object sender, EventArgs e)
        {
            startStopVideoRuler();
        }

        /// <summary>
        /// Toggles by the form's flag rather than by asking the video control whether it is
        /// running.
        /// </summary>
        private void startStopVideoRuler()
        {
            if (!_btStartVideoRuler)
            {
                startVideoRuler();
            }
            else
            {
                stopVideoRuler();
            }
        }

        /// <summary>
        /// Unlike startVideo, this leaves the ruler button's text unchanged.
        /// </summary>
        private void startVideoRuler()
        {
            _btStartVideoRuler = true;
            areaVideoControlRuler.Start();
        }

        private void stopVideoRuler()
        {
            _btStartVideoRuler = false;
            areaVideoControlRuler.Stop();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            startStopVideo();
        }

        private void startStopVideo()
        {
            if (!_btStartVideo)
            {
                startVideo();
            }
            else
            {
                stopVideo();
            }
        }

        private void startVideo()
        {
            _btStartVideo = true;
            // The label shows the next action, so it reads "stop" while video runs.
            btnStart.Text = StringResource.stop_video;
            areaVideoControl.Start();
        }

        private void stopVideo()
        {
            _btStartVideo = false;
            btnStart.Text = StringResource.start_video;
            areaVideoControl.Stop();
        }
    }
}
