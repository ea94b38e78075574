using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Misc;

namespace DRAREREX.GUI
{
  internal class AnchoredDataGridView : DataGridView
  {
    /// <summary>
    /// Represents index of the value that contained in a <c>DataGridView</c> structure if selected entry is not present.
    /// </summary>
    protected const int NO_SEL = -1;

    private const int START_ROW = 0;

    /// <summary>
    /// Rows are never stored in the grid. In virtual mode each cell asks this source for its value
    /// by row index.
    /// </summary>
    private IAnchoredDataGridViewSource _Source;
    private bool _Anchored;

    public event EventHandler OnAnchoredChanged;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <remarks>Widely use IDE (DataGridView Tasks) for more options</remarks>
    public AnchoredDataGridView()
    {
      //header options
      RowHeadersVisible = false;
      ColumnHeadersVisible = false;

      //other options
      AllowUserToAddRows = false;
      AllowUserToDeleteRows = false;
      AllowUserToResizeColumns = false;
      AllowUserToResizeRows = false;
      MultiSelect = false;
      SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      Dock = DockStyle.Fill;
      EditMode = DataGridViewEditMode.EditProgrammatically;
      ShowCellToolTips = true;
      AutoGenerateColumns = false;
      BackgroundColor = SystemColors.Window;

      //important
      VirtualMode = true;
      DoubleBuffered = true;

      //interactive events
      VerticalScrollBar.ValueChanged += sbValueChanged;
      VerticalScrollBar.Scroll += sbScroll;
    }

    /// <summary>
    /// Update childs events handling.
    /// </summary>
    public IAnchoredDataGridViewSource Source
    {
      get => _Source;

      set 
      {
        if (_Source != null)
        {
          _Source.OnInsertedToHead -= onInsertedToHead;
          _Source.OnDataChanged -= onDataChanged;
        }

        // Rows are cleared before the source is swapped, so no cell asks the new source with the
        // old count.
        RowCount = 0;
        _Source = value;
        UpdateCount();

        if (_Source != null)
        {
          _Source.OnInsertedToHead += onInsertedToHead;
          _Source.OnDataChanged += onDataChanged;
        }

        // Reset runs last so that row 0 exists, if the new source has any rows, before it is
        // selected.
        Reset();
      }
    }

    /// <summary>
    /// Resets parameters <paramref name="_Anchored"/> and <paramref name="SelectedIndex"/> to it's primary values.
    /// </summary>
    public void Reset()
    {
      Anchored = false;
      SelectedIndex = START_ROW;
    }

    /// <summary>
    /// When <paramref name="_Anchored"/> is <c>true</c> then the last element will be referred for selection, not the selected one.
    /// </summary>
    public bool Anchored
    {
      get => _Anchored;

      set
      {
        if (_Anchored != value)
        {
          _Anchored = value;
          // Anchoring with nothing selected selects row 0, so head inserts have a row to follow.
          if (_Anchored && SelectedIndex == NO_SEL)
            SelectedIndex = START_ROW;

          CSU.Call(this, OnAnchoredChanged);
        }
      }
    }

    /// <summary>
    /// Updates source count. 
    /// </summary>
    /// <remarks>It is important to call it in consdtructors of derived classes.</remarks>
    public void UpdateCount()
    {
      // A null source shows zero rows.
      RowCount = Source != null ? Source.Count : 0;
      Invalidate();
    }

    /// <returns>True, if <paramref name="index"/> can be used to access one of the items in the DataGridView data structure.</returns>
    protected bool IndexCorrect(int index)
    {
      return index >= 0 && index < RowCount;
    }

    /// <summary>
    /// Gets or sets index of the first displayed element.
    /// </summary>
    protected int FirstIndex
    {
      get => FirstDisplayedScrollingRowIndex;
      
      set
      {
        // Out-of-range values are ignored instead of letting the grid throw.
        if (IndexCorrect(value))
          FirstDisplayedScrollingRowIndex = value;
      }
    }

    /// <summary>
    /// Gets or sets index of the selected element.
    /// </summary>
    protected int SelectedIndex
    {
      get
      {
        if (SelectedRows.Count > 0)
          return SelectedRows[0].Index;
        else
          return NO_SEL;
      }

      set
      {
        // An invalid index, including NO_SEL, clears the selection.
        if (IndexCorrect(value))
        {
          Rows[value].Selected = true;
          // Any exception from setting CurrentCell is swallowed. The row stays selected from the
          // line above.
          try
          {
            CurrentCell = Rows[value].Cells[0];
          }
          catch (Exception)
          {
            // Excpetion is not an error. Some Strange control behaviour.
          }
        }
        else
          ClearSelection();
      }
    }

    /// <summary>
    /// Tooltip for a cell.
    /// </summary>
    /// <param name="e">Information about tooltip.</param>
    protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
    {
      // Any exception, including one from a null source or a stale row index, leaves the tooltip
      // unset.
      try
      {
        e.ToolTipText = _Source[e.RowIndex].ToolTip;
      }
      catch (Exception)
      {
        // DataGridView's NotSupportedException.
      }
      base.OnCellToolTipTextNeeded(e);
    }
    /// <summary>
    /// Populates a cell with contents from _Source.
    /// </summary>
    /// <param name="e">Information about populated cell.</param>
    protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
    {
      e.Value = null;

      // Rows past the source count show null. This covers a source that shrank before RowCount was
      // updated.
      if (_Source != null && e.RowIndex < _Source.Count)
        e.Value = _Source[e.RowIndex];
    }

    /// <summary>
    /// Sets the selection.
    /// </summary>
    /// <param name="e">Information about selected element.</param>
    protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
    {
      // Clicking a row makes the selection follow that item as new entries arrive at the head.
      Anchored = true;
      SelectedIndex = e.RowIndex;

      base.OnCellMouseDown(e);
    }

    /// <summary>
    /// Uncheks the <paramref name="_Anchored"/> parameter.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      // The base call scrolls first, then anchoring is dropped so the view stays where the user
      // scrolled.
      base.OnMouseWheel(e);
      Anchored = false;
    }

    private void onInsertedToHead(object sender, EventArgs e)
    {
      // When not anchored, head inserts are ignored here and the count is not updated.
      if (sender == Source && Anchored)
      {
        UpdateCount();
        // A head insert pushes every row down by one. Example: first row 2 and selection 4 become
        // 3 and 5, so the same item stays selected at the same screen position.
        if (SelectedIndex != NO_SEL)
        {
          FirstIndex++;
          SelectedIndex++;
        }
        if (SelectedIndex == NO_SEL)
          Anchored = false;
      }
    }

    private void onDataChanged(object sender, EventArgs e)
    {
      if (sender == Source)
      {
        UpdateCount();
      }
    }

    private void sbValueChanged(object sender, EventArgs e)
    {
      // A virtual-mode grid must repaint on scroll to query the newly visible rows.
      Invalidate();
    }

    private void sbScroll(object sender, ScrollEventArgs e)
    {
      Anchored = false;
    }
  }
}
