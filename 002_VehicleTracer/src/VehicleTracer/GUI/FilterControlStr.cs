/*
 * Edits a text filter condition. The inherited selector picks the operation, the text box shows
 * only for a non-empty filter, and its text is loaded from and returned as the single filter
 * value.
 */
namespace VehicleTracer.GUI 
{
  using System;
  using VehicleTracerCommon.Entities;
  using DRAREREX.Misc;
  using VehicleTracerCommon.Interfaces;
  using System.ComponentModel;
  using System.Windows.Forms;

  internal class FilterControlStr : FilterControlCombo
  {
    private IContainer components;
    private TextBox textBox1;

    public FilterControlStr() 
    {
      InitializeComponent();
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorStr();
    }

    protected override void OnSelectedChanged(object sender, EventArgs e)
    {
      base.OnSelectedChanged(sender, e);
      textBox1.Visible = !Selector.FilterEmpty;
    }

    protected override void OnNewFilterValues(object sender, ContainingEventArgs<object[]> e)
    {
      try
      {
        // Only null is checked here. An empty array or a null first element throws, and the catch
        // leaves the text unchanged.
        if (e.Data != null)
          textBox1.Text = e.Data[0].ToString();
      }
      catch
      {
      }
    }

    protected override void OnFilterValuesNeeded(object sender, FilterElement.ValuesNeededEventArgs e)
    {
      // Returns exactly one value, the raw text, which may be empty.
      if (!Selector.FilterEmpty)
        e.Values = new object[] { textBox1.Text };
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.textBox1);
      this.groupBox1.Controls.SetChildIndex(this.textBox1, 0);
      this.groupBox1.Controls.SetChildIndex(this.comboBox1, 0);
      // 
      // textBox1
      // 
      this.textBox1.Location = new System.Drawing.Point(180, 19);
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new System.Drawing.Size(100, 20);
      this.textBox1.TabIndex = 2;
      // 
      // FilterControlStr
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AvailableFilters = new VehicleTracerCommon.Interfaces.FilterOperation[0];
      this.Name = "FilterControlStr";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
