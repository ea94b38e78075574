/*
 * Arranges child controls in a row-wrapping grid, getting one control per slot from the
 * NeedControl event. Setting ItemCount or calling RecreateDetector moves to the UI thread,
 * disposes the previous items, asks NeedControl for each numbered slot and adds the results
 * hidden. Recalculate then picks one item size for the control's area, and reorderPanel positions
 * and shows the items from a start point chosen by CalcDock. A Resize repeats the sizing and
 * positioning on the existing items. The item list is shared under _lockList, and a double-click
 * on any item is raised again as ItemDoubleClick.
 */
namespace DRAREREX.Misc.UICtrl
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;

    /*
     * Control for create horizontal detector
     * 
     */
    public class ItemsPlaceHolder : UserControl
    {
        #region Create/Release control detectors

        /// <summary>
        /// These delegate types let recreateDetector and reorderPanel be queued with BeginInvoke
        /// when they are called off the UI thread.
        /// </summary>
        private delegate void dRecreateDetector(uint count);
        private delegate void dReorderPanel();
        #endregion

        #region Construct and destruct

        /*
         * Constructor porject EventPlaceHolder
         * 
         */
        public ItemsPlaceHolder()
        {
            InitializeComponent();
        }

        #endregion

        #region Construct & destruct

        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a default size of 164 by 177 and hooks Resize, so every size change runs
        /// Recalculate and ReorderPanel again.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "EventPlaceHolder";
            this.Size = new Size(164, 177);
            this.Resize += new EventHandler(this.EventPlaceHolder_Resize);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties fields

        /// <summary>
        /// Computed item size in pixels, shared by every item: 0 until the first Recalculate, and
        /// -1 when there are no items.
        /// </summary>
        private int _nItemWidth;
        private int _nItemHeight;
        private DockStyle _dockItem;
        /// <summary>
        /// Width-to-height ratio used outside Fill mode, 4:3 by default.
        /// </summary>
        private Size _proportion = new Size(4, 3);
        [Browsable(true)]
        public Size Proportions
        {
            get { return this._proportion; }
            set
            {
                // Only stores the value; the layout uses it on the next Resize or recreate.
                // DockItem behaves the same way.
                _proportion = value;
            }
        }
        [Browsable(true)]
        public DockStyle DockItem
        {
            get { return this._dockItem; }
            set
            {
                _dockItem = value;
            }
        }
        [Browsable(true)]
        public int HeightPanel { get { return this._nItemHeight; } }
        [Browsable(true)]
        public int WidthPanel { get { return this._nItemWidth; } }

        #endregion

        #region Extented properties

        /// <summary>
        /// True when at least one NeedControl handler is attached; without one, recreateDetector
        /// does nothing.
        /// </summary>
        private bool IsEnableControler { get { return (NeedControl != null); } }

        #endregion Extented properties

        #region INSTANTS

        /// <summary>
        /// Guards m_lstItems while items are recreated and positioned.
        /// </summary>
        private object _lockList = new object();

        #endregion

        #region Public

        [Browsable(true)]
        public event EventHandler<ItemCreatorEventArgs> NeedControl;

        [Browsable(true)]
        public event EventHandler<EventArgs> ItemDoubleClick;

        [Browsable(true)]
        public uint ItemCount
        {
            // Counts list slots, null ones included. After the setter queues a recreate from
            // another thread, this still reports the old count until the UI thread runs it.
            get { return (uint)m_lstItems.Count; }
            set { RecreateDetector(value); }
        }

        /*
         * RecreateDetector[pTicket_Space]
         * 
         * Recreate the current number of controls
         */
        public void RecreateDetector()
        {
            // The Monitor lock is reentrant, so the nested lock in recreateDetector does not block
            // when this runs on the UI thread.
            lock (_lockList)
            {
                RecreateDetector((uint)m_lstItems.Count);
            }
        }

        #endregion
        #region Private

        /*
         * RecreateDetector[pTicket_Space]
         * 
         * Create/ReCreate number of control
         */
        private void recreateDetector(uint count)
        {
            if (!IsEnableControler)
                return;
            lock (_lockList)
            {
                // Old items are removed from Controls, unhooked and disposed before new ones are
                // requested, so any control from the previous set is already disposed.
                foreach (var item in m_lstItems)
                {
                    if (item == null)
                        continue;
                    Controls.Remove(item);
                    item.DoubleClick -= _onDoubleClick;
                    item.Dispose();
                }
                m_lstItems.Clear();
                for (var i = 0; i < count; i++)
                {
                    // Slots are numbered from 1 for the handler. A null result still takes a list
                    // slot, which keeps numbering and positions aligned.
                    var control = GetControl(this, i + 1);
                    m_lstItems.Add(control);
                    if (control != null)
                    {
                        control.DoubleClick += _onDoubleClick;
                        // Items stay hidden until reorderPanel has given them a location and a
                        // size.
                        control.Visible = false;
                        Controls.Add(control);
                    }
                }
            }
            // Layout runs after the lock is released; reorderPanel takes the lock again itself.
            Recalculate();
            ReorderPanel();
        }

        /// <summary>
        /// Passes the clicked item, not this control, as the sender to CSU.Call along with
        /// ItemDoubleClick and e.
        /// </summary>
        private void _onDoubleClick(object sender, EventArgs e)
        {
            CSU.Call<EventArgs>(sender, ItemDoubleClick, e);
        }

        private List<Control> m_lstItems = new List<Control>();

        /*
         * ReorderPanel[pTicket_Space]
         * 
         * Repaid panel and reposition all detectors element
         */
        private void reorderPanel()
        {
            // Skips layout only when there is no NeedControl handler and no positive item size.
            if (!(IsEnableControler || (_nItemHeight > 0 && _nItemWidth > 0)))
                return; // if has nothing to work then exit.

            SuspendLayout();
            var pD = CalcDock();
            var y = pD.Y;
            var x = pD.X;
            lock (_lockList)
            {
                // Example: with Width 164 and item width 79, CalcDock gives a start x of 3. Items
                // go at x 3 and 82; then x becomes 161, and 161 + 79 exceeds 164, so the next item
                // starts a new row at x 3.
                for (var i = 0; i < ItemCount; i++)
                {
                    var c = m_lstItems[i];
                    if (c != null)
                    {
                        c.Location = new Point(x, y);
                        c.Size = new Size(_nItemWidth, _nItemHeight);
                        if (!c.Visible)
                        {
                            c.Show();
                        }
                    }
                    // A null slot still advances the position, which leaves a gap in the grid.
                    x += _nItemWidth;
                    if (x + _nItemWidth > Width)
                    {
                        y += _nItemHeight;
                        x = pD.X;
                    }

                }
            }
            ResumeLayout(false);
        }

        /*
         * Recalculate[pTicket_Space]
         * 
         * Search optimal item size for the control:
         * - Fill: square-like grid over the whole control
         * - otherwise: largest item size that keeps the proportions and fits all items
         */
        private void Recalculate()
        {
            // With no items both sizes become -1, which CalcDock treats as nothing to lay out and
            // answers with the origin.
            if (ItemCount <= 0)
            {
                _nItemWidth = -1;
                _nItemHeight = -1;
                return;
            }

            switch (DockItem)
            {
                case DockStyle.Fill:
                    {
                        // Fill example for 5 items on 164 by 177: edge = ceil(sqrt 5) = 3 and
                        // width = 164 / 3 = 54. Since 54 × 5 ≠ 164, rows = ceil(5 / 3) = 2 and
                        // height = 177 / 2 = 88.
                        var tEdge = (int)Math.Ceiling(Math.Sqrt(ItemCount));
                        _nItemWidth = (Width / tEdge);
                        // Holds when the items fill exactly one row, as with a single item, whose
                        // height then takes the whole control.
                        if (_nItemWidth * ItemCount == Width)
                        {
                            _nItemHeight = Height;
                        }
                        else
                        {
                            var tVEdge = (int)Math.Ceiling((double)ItemCount / tEdge);
                            _nItemHeight = Height / tVEdge;
                        }
                        return;
                    }
            }
            var tProp = (double)_proportion.Width / _proportion.Height;
            // Tries widths from the full Width downwards and keeps the first whose column and row
            // counts hold every item. Example for 5 items on 164 by 177 at 4:3: widths 80 to 82
            // give only 2 columns by 2 rows, while 79 gives height 59 and 2 columns by 3 rows, so
            // the size becomes 79 by 59.
            for (var t = Width; t > 1; t--)
            {
                var tHeight = (int)Math.Floor(t / tProp);
                var tCols = (int)Math.Floor((double)Width / t);
                var tRows = (int)Math.Floor((double)Height / tHeight);
                if (tCols * tRows >= ItemCount)
                {
                    _nItemWidth = t;
                    _nItemHeight = tHeight;
                    return;
                }
            }
        }

        /*
         * EventPlaceHolder_Resize[pTicket_Space]
         * 
         * Recalculate detector and correct detectors meet
         */
        private void EventPlaceHolder_Resize(object sender, EventArgs e)
        {
            // Resizes and repositions the existing items without asking NeedControl for new ones.
            Recalculate();
            ReorderPanel();
        }

        #region InvokeRequired worked methods

        /*
         * RecreateDetector[pTicket_Space]
         * 
         * RecreateDetector is run on ui thread
         */
        protected void RecreateDetector(uint count)
        {
            var d = new dRecreateDetector(recreateDetector);
            // BeginInvoke returns at once, so callers off the UI thread cannot count on the new
            // items existing when this call returns.
            if (InvokeRequired)
            {
                BeginInvoke(d, count);
            }
            else d(count);
        }

        /*
         * ReorderPanel[pTicket_Space]
         * 
         * ReorderPanel is run on ui thread
         */
        public void ReorderPanel()
        {
            var d = new dReorderPanel(reorderPanel);
            if (InvokeRequired)
            {
                BeginInvoke(d);
            }
            else d();
        }

        #endregion

        /*
         * GetControl[pTicket_Space]
         * 
         * Return control by index
         */
        protected Control GetControl(Object sender, int numberDetector)
        {
            // The handler is expected to place its control in CurrentControl. Whatever that holds
            // after the call is returned, and recreateDetector copes with null.
            var args = new ItemCreatorEventArgs(numberDetector);
            if (NeedControl != null)
            {
                try
                {
                    CSU.Call(sender, NeedControl, args);
                }
                catch (Exception ex)
                {
                    // If the handler throws, a red-on-black label showing the exception message
                    // fills the slot, so one failing item does not stop the others from being
                    // created.
                    var label = new Label();
                    label.BorderStyle = BorderStyle.Fixed3D;
                    label.ForeColor = Color.Red;
                    label.BackColor = Color.Black;
                    label.AutoSize = false;
                    label.AutoEllipsis = true;
                    label.Text = ex.Message;
                    args.CurrentControl = label;
                }
            }
            return args.CurrentControl;
        }

        /*
         * CalcDock[pTicket_Space]
         * 
         * Calculate start point for drawing items
         */
        protected Point CalcDock()
        {
            // Before any layout, or with no items, drawing starts at the origin.
            if (_nItemWidth <= 0 && _nItemHeight <= 0)
                return new Point(0, 0);

            // tRows counts the items that fit across Width and tCols those that fit down Height.
            // dx and dy are the leftover pixels, and hx and hy are their halves.
            var tRows = (int)Math.Floor((double)Width / _nItemWidth);
            var tCols = (int)Math.Floor((double)Height / _nItemHeight);
            var x = 0;
            var y = 0;
            //
            var dx = (int)Math.Floor((double)(Width - _nItemWidth * tRows));
            var dy = (int)Math.Floor((double)(Height - _nItemHeight * tCols));
            var hx = (int)Math.Floor((double)dx / 2);
            var hy = (int)Math.Floor((double)dy / 2);
            // Fill centres the block. Top and Bottom centre it horizontally against that edge, and
            // Left and Right centre it vertically against that edge. Any other style starts at the
            // origin. Example: 79 by 59 items on 164 by 177 leave dx 6 and dy 0, so Fill starts at
            // (3, 0).
            switch (DockItem)
            {
                case DockStyle.Fill:
                    {
                        x = hx;
                        y = hy;
                        break;
                    }
                case DockStyle.Top:
                    {
                        x = hx;
                        y = 0;
                        break;
                    }
                case DockStyle.Left:
                    {
                        x = 0;
                        y = hy;
                        break;
                    }
                case DockStyle.Right:
                    {
                        x = dx;
                        y = hy;
                        break;
                    }
                case DockStyle.Bottom:
                    {
                        x = hx;
                        y = dy;
                        break;
                    }
                default:
                    {
                        x = 0;
                        y = 0;
                        break;
                    }
            }
            return new Point(x, y);
        }

        #endregion Private
    }
}
