/*
 * Pairs the image viewer with a read-only, two-column grid that lists a record's labels and
 * values. Setting Message passes the record to the image viewer and refills the grid from the
 * record's fields. When the image viewer reports its size, the splitter moves to the reported
 * height and the width is forwarded to OnChangeWidthImageViewer. Text, ShowRectangle and
 * RectanglePlate pass straight through to the image viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace VehicleTracerCommon.GUI
{
  public partial class VehicleViewer : UserControl
  {
    public delegate void OnChangeWidthImageViewerEvent(int width);
    TracerGuiRecordAdapter _msg;
    public VehicleViewer.OnChangeWidthImageViewerEvent OnChangeWidthImageViewer;
    public VehicleViewer()
    {
      InitializeComponent();

      DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);
    }
    public TracerGuiRecordAdapter Message
    {
      get
      {
        return _msg;
      }
      set
      {
        _msg = value;
        vehicleImageViewer.Message = _msg;
        updateMsg();
      }
    }
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override String Text
    {
      get { return vehicleImageViewer.HeaderText; }
      set { vehicleImageViewer.HeaderText = value; }
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    void updateMsg()
    {
      setupFields(_msg != null ? _msg.GetFields() : null);
    }

    /// <summary>
    /// The reported height becomes the splitter distance, so the first panel takes the image
    /// viewer's reported height.
    /// </summary>
    private void OnChangeSize(int width, int height)
    {
      if (OnChangeWidthImageViewer != null)
      {
        OnChangeWidthImageViewer(width);
      }

      this.splitContainer1.SplitterDistance = height;
    }

    /// <summary>
    /// Setting RowCount first gives exactly one row per field, and a null list empties the grid.
    /// Column 0 holds the label and column 1 the value.
    /// </summary>
    private void setupFields(IList<OneField> fields)
    {
      if (fields == null)
      {
        dataGridView1.RowCount = 0;
        return;
      }
      dataGridView1.RowCount = fields.Count;

      for (int i = 0; i < fields.Count; i++)
      {
        dataGridView1.Rows[i].Cells[0].Value = fields[i].Label;
        dataGridView1.Rows[i].Cells[1].Value = fields[i].Value;
      }
    }

    /// <summary>
    /// Grid double-clicks are raised again as this control's DoubleClick.
    /// </summary>
    private void VehicleViewer_DoubleClick(object sender, EventArgs e)
    {
      this.OnDoubleClick(EventArgs.Empty);
    }

    #region Проброшенные properties, ограничение вида [Browsable(true)]
    [Browsable(true)]
    public bool ShowRectangle
    {
      get { return (this.vehicleImageViewer.ShowRectangle); }
      set { this.vehicleImageViewer.ShowRectangle = value; }
    }

    [Browsable(true)]
    public System.Drawing.Rectangle RectanglePlate
    {
      get { return (this.vehicleImageViewer.RectanglePlate); }
      set { this.vehicleImageViewer.RectanglePlate = value; }
    }
    #endregion// properties
  }
}
