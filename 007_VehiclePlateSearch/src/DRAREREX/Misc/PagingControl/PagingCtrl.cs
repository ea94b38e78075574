/*
 * A page-navigation bar for a list counted elsewhere: the owner sets ItemsCount and
 * MaxItemPerPage, the control works out the page count, and its four buttons move CurrentPageIndex
 * and raise OnChangedPage so the owner can load that page. Every property setter calls updateView,
 * so the label and the enabled buttons follow the latest values. Button clicks go through
 * changePage, which clamps the target and stays silent when the page does not change.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Misc.PagingControl
{
    /// <summary>
    /// The page asked for: its index from 0 and the number of items a page holds.
    /// </summary>
    public class ChangedCurrentPageEventArgs : EventArgs
    {
        public ChangedCurrentPageEventArgs(int page, int maxPage)
        {
            Page = page;
            MaxPage = maxPage;
        }

        public int Page { get; private set; }

        public int MaxPage { get; private set; }
    }

    /// <summary>
    /// A pager: first, previous, next and last buttons around "page n of m". Each move raises
    /// OnChangedPage with the new page.
    /// </summary>
    public class PagingCtrl : UserControl
    {
        private readonly Button _first = new Button { Text = "|<", Width = 32, Dock = DockStyle.Left };
        private readonly Button _previous = new Button { Text = "<", Width = 32, Dock = DockStyle.Left };
        private readonly Button _next = new Button { Text = ">", Width = 32, Dock = DockStyle.Right };
        private readonly Button _last = new Button { Text = ">|", Width = 32, Dock = DockStyle.Right };
        private readonly Label _page = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private int _itemsCount;
        /// <summary>
        /// Never below 1, which keeps the division in PageCount from dividing by zero.
        /// </summary>
        private int _maxItemPerPage = 10;
        private int _currentPageIndex;
        private string _ofText = "of";

        public PagingCtrl()
        {
            Height = 28;
            // Controls added later are docked first, so _first ends up at the far left with
            // _previous inside it, _last at the far right with _next inside it, and the label
            // fills the middle.
            Controls.Add(_page);
            Controls.Add(_next);
            Controls.Add(_last);
            Controls.Add(_previous);
            Controls.Add(_first);
            // The lambdas read CurrentPageIndex and PageCount at click time, not when they are
            // wired.
            _first.Click += (s, e) => changePage(0);
            _previous.Click += (s, e) => changePage(CurrentPageIndex - 1);
            _next.Click += (s, e) => changePage(CurrentPageIndex + 1);
            _last.Click += (s, e) => changePage(PageCount - 1);
            // With no items this shows "1 of 1" and disables all four buttons.
            updateView();
        }

        public event EventHandler<ChangedCurrentPageEventArgs> OnChangedPage;

        public int MaxItemPerPage
        {
            get { return _maxItemPerPage; }
            set { _maxItemPerPage = Math.Max(1, value); updateView(); }
        }

        public int ItemsCount
        {
            get { return _itemsCount; }
            set { _itemsCount = Math.Max(0, value); updateView(); }
        }

        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            // Only the lower bound is kept here; the upper bound is applied in changePage.
            set { _currentPageIndex = Math.Max(0, value); updateView(); }
        }

        public string OfText
        {
            get { return _ofText; }
            set { _ofText = value; updateView(); }
        }

        public int PageCount
        {
            // Ceiling division with a floor of one page: 25 items at 10 a page give (25 + 9) / 10
            // = 3, and 0 items give 0, shown as 1.
            get { return Math.Max(1, (ItemsCount + MaxItemPerPage - 1) / MaxItemPerPage); }
        }

        /// <summary>
        /// Goes to the first page and raises OnChangedPage for it, whatever page was shown.
        /// </summary>
        public void QueryFirstPage()
        {
            CurrentPageIndex = 0;
            // Unlike changePage, this raises the event even when page 0 was already shown.
            CSU.Call(this, OnChangedPage, new ChangedCurrentPageEventArgs(0, MaxItemPerPage));
        }

        private void changePage(int page)
        {
            // Clamped into 0..PageCount-1: with 3 pages, a request for -1 gives 0 and one for 5
            // gives 2.
            page = Math.Min(Math.Max(0, page), PageCount - 1);
            // No event when the clamped page is already current, e.g. Next on the last page.
            if (page == CurrentPageIndex)
                return;
            CurrentPageIndex = page;
            CSU.Call(this, OnChangedPage, new ChangedCurrentPageEventArgs(page, MaxItemPerPage));
        }

        private void updateView()
        {
            // The label shows the 1-based page, OfText and the total, e.g. "2 of 3".
            _page.Text = string.Format("{0} {1} {2}", CurrentPageIndex + 1, OfText, PageCount);
            _first.Enabled = _previous.Enabled = CurrentPageIndex > 0;
            _next.Enabled = _last.Enabled = CurrentPageIndex < PageCount - 1;
        }
    }
}
