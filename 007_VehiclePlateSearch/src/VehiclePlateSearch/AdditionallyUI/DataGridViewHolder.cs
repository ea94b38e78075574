/*
 * Keeps a growing pool of DataGridView objects that are lent out and given back, so grids are
 * reused instead of being created for each use. GetView hands out the first pooled grid not
 * currently held and creates and pools a new one only when all are busy. Release finds the grid by
 * reference and returns it to the pool. Each pooled grid draws its own text box cells, so
 * right-to-left text gets the matching draw flags. The pool sits on a single instance that Handle
 * creates on first access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using VehicleTracerCommon;

namespace VehiclePlateSearch.AdditionallyUI
{
  public class DataGridViewHolder
  {
    public static DataGridView GetView()
    {
      // The first free entry wins. Entries are never removed, so the pool grows to the largest
      // number of grids held at the same time.
      DataGridViewHolder.DataGridViewState dgvs = Handle._reserv.Where(dgv => !dgv.IsHold).FirstOrDefault();
      if (dgvs == null)
      {
        dgvs = new DataGridViewState();
        Handle._reserv.Add(dgvs);
      }

      // Hold cannot throw here, because the entry was either picked as free or was just created.
      return dgvs.Hold();
    }

    public static void Release(DataGridView dgv)
    {
      // The entry is matched by reference identity of the grid, not by its contents.
      DataGridViewHolder.DataGridViewState dgvs = _handle._reserv.Where(dgvs1 => dgvs1.View == dgv).FirstOrDefault();
      if (dgvs != null)
        dgvs.Release();
    }

    private class DataGridViewState
    {
      public DataGridViewState()
      {
        View = new DataGridView();
        View.CellPainting += new DataGridViewCellPaintingEventHandler(View_CellPainting);
      }

      private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
      {
        DataGridView dgv = sender as DataGridView;
        // Only text box columns are custom drawn. For other columns, and for cells with a null
        // formatted value, default painting runs (after the background has already been painted
        // here). Mono also paints header cells (column -1) and cells of columns being removed.
        if (dgv != null && e.ColumnIndex >= 0 && e.ColumnIndex < dgv.Columns.Count && dgv.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn)
        {
          // The parts that PaintBackground(bounds, true) paints on .NET; Mono's leaves out the selection colour.
          e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
          if (e.FormattedValue != null)
          {
            // A right-to-left string, as judged by TracerMessageHelper, adds the RightToLeft flag.
            // Text is always vertically centred.
            TextFormatFlags flag = TracerMessageHelper.IsRightToLeft(e.FormattedValue.ToString()) ?
                                   TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter :
                                   TextFormatFlags.VerticalCenter;
            Color foreColor = (e.State & DataGridViewElementStates.Selected) != 0 ?
                              e.CellStyle.SelectionForeColor :
                              e.CellStyle.ForeColor;
            TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), e.CellStyle.Font, e.CellBounds, foreColor, flag);
            // Marking the event handled stops default painting, which would otherwise draw the
            // value a second time over this text.
            e.Handled = true;
          }
        }
      }

      private bool _isHold = false;
      public bool IsHold 
      {
        get { return _isHold; } 
        private set 
        {
          // Setting the flag to the value it already has throws. Releasing a grid that is not held
          // therefore raises SingleHoldException.
          if (_isHold == value)
            throw new SingleHoldException();

          _isHold = value;
        } 
      }

      public DataGridView View { get; private set; }

      public DataGridView Hold()
      {
        if (IsHold)
          throw new SingleHoldException();

        IsHold = true;
        return View;
      }

      public void Release()
      {
        // The data source is detached so the next holder does not start with the previous caller's
        // rows still bound.
        View.DataSource = null;
        IsHold = false;
      }
    }
    private List<DataGridViewState> _reserv = new List<DataGridViewState>();

    private static DataGridViewHolder _handle;
    private static DataGridViewHolder Handle
    {
      get
      {
        if (_handle == null)
          _handle = new DataGridViewHolder();

        return _handle;
      }
    }
  }
}
