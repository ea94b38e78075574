/*
 * Edits an integer filter condition. The operation picked in the inherited combo selector decides
 * whether one or two NumericUpDown spinners show. Incoming filter values are loaded into the
 * spinners, and the spinners are read back when the filter asks for values. MinValue and MaxValue
 * bound both spinners together.
 */
namespace VehicleTracer.GUI 
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using DRAREREX.LocalizationForm;
  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  internal class FilterControlInt : FilterControlCombo
  {
    /// <summary>
    /// Defaults give a 0..100 range. Each bound setter silently ignores a value that would cross
    /// the other bound, so MinValue = 150 while MaxValue is 100 is dropped; raise MaxValue first
    /// when moving both up.
    /// </summary>
    private int _maxValue = 100;
    private int _minValue;

    private IContainer components;
    private Label label1;
    private NumericUpDown numericUpDown1;
    private NumericUpDown numericUpDown2;
    private Label label2;

    public FilterControlInt() 
    {
      InitializeComponent();
      UILocalizer.Get().Localize(this);
    }

    protected override FilterElement CreateFilterElement()
    {
      return new FilterOperationSelectorInt();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public int MaxValue 
    {
      get 
      { 
        return _maxValue; 
      }
      set 
      {
        if (value >= MinValue) 
        {
          _maxValue = value;
          numericUpDown1.Maximum = value;
          numericUpDown2.Maximum = value;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public int MinValue 
    {
      get 
      { 
        return _minValue; 
      }
      set 
      {
        if (value <= MaxValue)
        {
          _minValue = value;
          numericUpDown1.Minimum = value;
          numericUpDown2.Minimum = value;
        }
      }
    }

    protected override void OnSelectedChanged(object sender, EventArgs e)
    {
      base.OnSelectedChanged(sender, e);
      // An empty filter hides every input. Between is the only operation that shows the second
      // spinner and the two labels.
      var notEmpty = !Selector.FilterEmpty;
      showCtrls(notEmpty, notEmpty && Selector.Operation == FilterOperation.Between);
    }

    protected override void OnNewFilterValues(object sender, DRAREREX.Misc.ContainingEventArgs<object[]> e)
    {
      try
      {
        // Each value is checked by index, so a one-element array fills only the first spinner. A
        // value that does not convert, or lies outside the spinner's Minimum..Maximum, throws, and
        // the empty catch then skips any remaining assignment.
        if (e.Data != null && e.Data.Length > 0)
          num0 = System.Convert.ToInt32(e.Data[0]);
        if (e.Data != null && e.Data.Length > 1)
          num1 = System.Convert.ToInt32(e.Data[1]);
      }
      catch
      {
      }
    }

    protected override void OnFilterValuesNeeded(object sender, FilterElement.ValuesNeededEventArgs e)
    {
      // e.Values is left untouched for an empty filter. Between yields two values with the first
      // spinner's value first; every other operation yields one.
      if (!Selector.FilterEmpty)
        e.Values = (Selector.SelectedFilter.Operation == FilterOperation.Between) ? new object[] { num0, num1 } : new object[] { num0 };
    }

    void showCtrls(bool vis1, bool vis2)
    {
      numericUpDown1.Visible = vis1;
      numericUpDown2.Visible = vis2;
      label1.Visible = label2.Visible = vis1 && vis2;
    }

    int num0
    {
      get { return System.Convert.ToInt32(numericUpDown1.Value); }
      set { numericUpDown1.Value = value; }
    }

    int num1
    {
      get { return System.Convert.ToInt32(numericUpDown2.Value); }
      set { numericUpDown2.Value = value; }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterControlInt));
      VehicleTracerCommon.Entities.FilterItem _filterItem1 = new VehicleTracerCommon.Entities.FilterItem();
      this.label1 = new System.Windows.Forms.Label();
      this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
      this.SuspendLayout();
      // 
      // comboBox1
      // 
      this.comboBox1.AccessibleDescription = null;
      this.comboBox1.AccessibleName = null;
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.BackgroundImage = null;
      this.comboBox1.Font = null;
      this.comboBox1.Items.AddRange(new object[] {
        _filterItem1});
      // 
      // groupBox1
      // 
      this.groupBox1.AccessibleDescription = null;
      this.groupBox1.AccessibleName = null;
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.BackgroundImage = null;
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.numericUpDown2);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.numericUpDown1);
      this.groupBox1.Font = null;
      this.groupBox1.Controls.SetChildIndex(this.comboBox1, 0);
      this.groupBox1.Controls.SetChildIndex(this.numericUpDown1, 0);
      this.groupBox1.Controls.SetChildIndex(this.label2, 0);
      this.groupBox1.Controls.SetChildIndex(this.numericUpDown2, 0);
      this.groupBox1.Controls.SetChildIndex(this.label1, 0);
      // 
      // label1
      // 
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      // 
      // numericUpDown1
      // 
      this.numericUpDown1.AccessibleDescription = null;
      this.numericUpDown1.AccessibleName = null;
      resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
      this.numericUpDown1.Font = null;
      this.numericUpDown1.Name = "numericUpDown1";
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // numericUpDown2
      // 
      this.numericUpDown2.AccessibleDescription = null;
      this.numericUpDown2.AccessibleName = null;
      resources.ApplyResources(this.numericUpDown2, "numericUpDown2");
      this.numericUpDown2.Font = null;
      this.numericUpDown2.Name = "numericUpDown2";
      // 
      // FilterControlInt
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AvailableFilters = new VehicleTracerCommon.Interfaces.FilterOperation[0];
      this.BackgroundImage = null;
      this.Font = null;
      this.Name = "FilterControlInt";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
