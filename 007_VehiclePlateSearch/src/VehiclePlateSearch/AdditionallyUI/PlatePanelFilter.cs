/*
 * Search panel that turns the typed plate text and its option controls into a database Filter via
 * an IFilterCreator. CreateFilter builds either a list of fuzzy plate templates matched with Like,
 * or a filter parsed from the text split on separators, using the selected compare operation. The
 * checkbox caption properties also show or hide their checkboxes. Event handlers keep control
 * enabling consistent: the report type needs non-empty text, and the delta and minimum count need
 * the contacts report. Reset puts every control back and reapplies those dependent states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DRAREREX.Misc;
using DRAREREX.Misc.Database;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Misc.Database.Interface;
using CSharpMisc.Misc;
using VehiclePlateSearch.Misc;
using VehicleTracerCommon;

namespace VehiclePlateSearch.AdditionallyUI
{
  public class PlatePanelFilter : UserControl, IUserFilterInterface, VehicleTracerCommon.Interfaces.IResetable
  {
    [Browsable(true)]
    public TypeTextSearch TypeTextSearch { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public override string Text
    {
      get { return groupBox.Text; }
      set { groupBox.Text = value; }
    }

    [Browsable(true)]
    public string FilterName
    {
      get { return Tag as string; }
      set { Tag = value; }
    }

    [Browsable(false)]
    public new object Tag
    {
      get { return base.Tag; }
      set { base.Tag = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(true)]
    public string FilterFuzzySearchName
    {
      get { return chFuzzySearch.Text; }
      // An empty or null caption hides the checkbox. This also keeps the option out of the filter,
      // because the matching conditions require the checkbox to be visible.
      set { chFuzzySearch.Text = value; chFuzzySearch.Visible = !String.IsNullOrEmpty(value); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(true)]
    public string FilterEmptyName
    {
      get { return chFilterEmpty.Text; }
      set { chFilterEmpty.Text = value; chFilterEmpty.Visible = !String.IsNullOrEmpty(value); }
    }

    private bool isSearchEmptyNumber
    {
      // The checkbox can only be enabled while the second compare operation is selected, so the
      // option is ignored for the first one.
      get { return chFilterEmpty.Visible && chFilterEmpty.Enabled && chFilterEmpty.Checked; }
    }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(true)]
    public string FilterIgnoreSpaceName
    {
      get { return chFilterIgnoreSpace.Text; }
      set { chFilterIgnoreSpace.Text = value; chFilterIgnoreSpace.Visible = !String.IsNullOrEmpty(value); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(true)]
    public string FilterFindPattern
    {
      get { return chFindPattern.Text; }
      set { chFindPattern.Text = value; }
    }

    private string _filterFindPattern;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(false)]
    public string FilterPatternCondition
    {
      get { return _filterFindPattern; }
      // Visibility of the pattern checkbox follows this condition string, not the
      // FilterFindPattern caption.
      set { _filterFindPattern = value; chFindPattern.Visible = !String.IsNullOrEmpty(value); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    [Localizable(true)]
    public string FilterNotAlarmName
    {
      get { return chNotAlarm.Text; }
      set { chNotAlarm.Text = value; chNotAlarm.Visible = !String.IsNullOrEmpty(value); }
    }

    public bool IsNotAlarm
    {
      get { return chNotAlarm.Checked; }
    }

    private bool isFilterPattern
    {
      get { return chFindPattern.Visible && chFindPattern.Checked && chFindPattern.Enabled; }
    }

    public PlatePanelFilter()
    {
      InitializeComponent();
      DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);
      Reset();
    }

    public Filter CreateFilter(IFilterCreator filterCreator)
    {
      try
      {
        // The combo's item order must match the FieldCompareOperation values, since the index is
        // cast directly.
        FieldCompareOperation operation = (FieldCompareOperation)comboOperation.SelectedIndex;
        string text = TextConverter.convertArabianSpecSymbol(textBox.Text);

        // For example, text "AB" with condition "X" becomes "AB,X". With empty text the result is
        // just "X".
        if (isFilterPattern)    // add pattern 
          text += (String.IsNullOrEmpty(text) ? FilterPatternCondition : "," + FilterPatternCondition);

        string[] separators = new string[] { " ", ",", ";" };
        // Without the space separator, spaces stay inside the search terms instead of splitting
        // them.
        if (chFilterIgnoreSpace.Checked)
          separators = new string[] { ",", ";" };

        Filter filter = null;
        if (chFuzzySearch.Checked) 
        {
          List<object> typicalPlates = FuzzySearch.CreatePlateTemplates(text);
          // For example, a size of 3 applies Transform twice, and a size of 1 leaves the templates
          // as created. The selected operation, the separators and the empty-number option are not
          // used on this path.
          int size = int.Parse(cbFuzzySize.Text);

          for (int step = 1; step < size; step++)
            FuzzySearch.Transform(ref typicalPlates);

          filter = filterCreator.CreateFilterFromList(FilterName, typicalPlates, FieldCompareOperation.OR, TypeTextSearch.Like);
        }
        else
        {
          filter = filterCreator.CreateFilterFromString(FilterName, text, separators, operation, TypeTextSearch, isSearchEmptyNumber);
        }

        return filter;
      }
      catch (Exception)
      {
        // Any failure, such as cbFuzzySize text that does not parse as an int, yields no filter
        // instead of an error.
        return null;
      }
    }

    public QueryType QueryType
    {
      get
      {
        switch (comboBoxTypeReport.SelectedIndex)
        {
          case 0:
          // An index of -1, when nothing is selected, also falls back to plates.
          default:
            return QueryType.PLATES;

          case 1:
            return QueryType.CONTACTS;
        }
      }
    }

    public int Delta
    {
      // The decimal value is truncated to int. The designer limits both counters to at most 1000.
      get { return (int)numericUpDownDelta.Value; }
    }

    public int MinCount
    {
      get { return (int)numericUpDownMinCount.Value; }
    }

    public string Plate
    {
      get { return TextConverter.convertArabianSpecSymbol(textBox.Text); }
      set { textBox.Text = value; }
    }

    public bool AllowContactingReport
    {
      get { return comboBoxTypeReport.Visible; }
      // The getter reads only the report type combo, whose visibility this setter keeps in step
      // with the labels and counters.
      set { comboBoxTypeReport.Visible = label2.Visible = label3.Visible = label4.Visible = numericUpDownDelta.Visible = numericUpDownMinCount.Visible = value; }
    }

    public void Reset()
    {
      textBox.Text = String.Empty;
      // Called directly because TextChanged does not fire when the text is already empty, and the
      // direction, alignment and report-type enabling must still be set.
      textBox_TextChanged(textBox, EventArgs.Empty);
      chFilterEmpty.Checked = false;
      // Changing the index raises SelectedIndexChanged, which updates chFilterEmpty.Enabled.
      comboOperation.SelectedIndex = 0;
      comboBoxTypeReport.SelectedIndex = 0;
      chFindPattern.Checked = false;
      chFilterIgnoreSpace.Checked = false;
      chFuzzySearch.Checked = false;
      cbFuzzySize.SelectedIndex = 0;
      // Set explicitly because CheckedChanged does not fire if the box was already unchecked.
      cbFuzzySize.Enabled = chFuzzySearch.Checked;
      chNotAlarm.Checked = false;
    }

    private void comboOperation_SelectedIndexChanged(object sender, EventArgs e)
    {
      chFilterEmpty.Enabled = comboOperation.SelectedIndex == 1;
    }

    private void textBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Each typed character goes through TextConverter.toArabic before it reaches the text box.
      e.KeyChar = TextConverter.toArabic(e.KeyChar);
    }

    private void textBox_TextChanged(object sender, EventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb != null)
      {
        bool isArabian = TracerMessageHelper.IsRightToLeft(tb.Text);
        tb.RightToLeft = isArabian ? RightToLeft.Yes : RightToLeft.Inherit;
        tb.TextAlign = isArabian ? HorizontalAlignment.Right : HorizontalAlignment.Left;

        // Report type selection is only enabled when there is plate text to report on.
        label2.Enabled = comboBoxTypeReport.Enabled = !String.IsNullOrEmpty(tb.Text);
      }
    }

    private void chFuzzySearch_CheckedChanged(object sender, EventArgs e)
    {
      cbFuzzySize.Enabled = chFuzzySearch.Checked;
    }

    private void comboBoxTypeReport_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Delta and minimum count apply only to the contacts report, which is index 1.
      label3.Enabled = label4.Enabled = numericUpDownDelta.Enabled = numericUpDownMinCount.Enabled = (comboBoxTypeReport.SelectedIndex == 1);
    }

    private IContainer components = null;
    private GroupBox groupBox;
    private TextBox textBox;
    private Label label1;
    private ComboBox comboOperation;
    private CheckBox chFilterEmpty;
    private CheckBox chFindPattern;
    public CheckBox chFilterIgnoreSpace;
    public CheckBox chFuzzySearch;
    private ComboBox cbFuzzySize;
    private Label label2;
    private ComboBox comboBoxTypeReport;
    private Label label3;
    private Label label4;
    private NumericUpDown numericUpDownMinCount;
    private NumericUpDown numericUpDownDelta;
    private CheckBox chNotAlarm;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PlatePanelFilter));
      this.groupBox = new GroupBox();
      this.numericUpDownMinCount = new NumericUpDown();
      this.numericUpDownDelta = new NumericUpDown();
      this.label4 = new Label();
      this.label3 = new Label();
      this.label2 = new Label();
      this.comboBoxTypeReport = new ComboBox();
      this.cbFuzzySize = new ComboBox();
      this.chFuzzySearch = new CheckBox();
      this.chFilterIgnoreSpace = new CheckBox();
      this.chFindPattern = new CheckBox();
      this.chFilterEmpty = new CheckBox();
      this.label1 = new Label();
      this.comboOperation = new ComboBox();
      this.textBox = new TextBox();
      this.chNotAlarm = new CheckBox();
      this.groupBox.SuspendLayout();
      ((ISupportInitialize)(this.numericUpDownMinCount)).BeginInit();
      ((ISupportInitialize)(this.numericUpDownDelta)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.chNotAlarm);
      this.groupBox.Controls.Add(this.numericUpDownMinCount);
      this.groupBox.Controls.Add(this.label4);
      this.groupBox.Controls.Add(this.numericUpDownDelta);
      this.groupBox.Controls.Add(this.label3);
      this.groupBox.Controls.Add(this.comboBoxTypeReport);
      this.groupBox.Controls.Add(this.label2);
      this.groupBox.Controls.Add(this.cbFuzzySize);
      this.groupBox.Controls.Add(this.chFuzzySearch);
      this.groupBox.Controls.Add(this.chFilterIgnoreSpace);
      this.groupBox.Controls.Add(this.chFindPattern);
      this.groupBox.Controls.Add(this.chFilterEmpty);
      this.groupBox.Controls.Add(this.comboOperation);
      this.groupBox.Controls.Add(this.label1);
      this.groupBox.Controls.Add(this.textBox);
      resources.ApplyResources(this.groupBox, "groupBox");
      this.groupBox.Name = "groupBox";
      this.groupBox.TabStop = false;
      // 
      // numericUpDownMinCount
      // 
      resources.ApplyResources(this.numericUpDownMinCount, "numericUpDownMinCount");
      this.numericUpDownMinCount.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.numericUpDownMinCount.Name = "numericUpDownMinCount";
      this.numericUpDownMinCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // numericUpDownDelta
      // 
      resources.ApplyResources(this.numericUpDownDelta, "numericUpDownDelta");
      this.numericUpDownDelta.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.numericUpDownDelta.Name = "numericUpDownDelta";
      this.numericUpDownDelta.Value = new decimal(new int[] { 5, 0, 0, 0 });
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // comboBoxTypeReport
      // 
      resources.ApplyResources(this.comboBoxTypeReport, "comboBoxTypeReport");
      this.comboBoxTypeReport.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxTypeReport.FormattingEnabled = true;
      this.comboBoxTypeReport.Items.AddRange(new object[] {
        resources.GetString("comboBoxTypeReport.Items"),
        resources.GetString("comboBoxTypeReport.Items1")});
      this.comboBoxTypeReport.Name = "comboBoxTypeReport";
      this.comboBoxTypeReport.SelectedIndexChanged += new EventHandler(this.comboBoxTypeReport_SelectedIndexChanged);
      // 
      // cbFuzzySize
      // 
      resources.ApplyResources(this.cbFuzzySize, "cbFuzzySize");
      this.cbFuzzySize.DisplayMember = "1";
      this.cbFuzzySize.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbFuzzySize.FormattingEnabled = true;
      this.cbFuzzySize.Items.AddRange(new object[] {
        resources.GetString("cbFuzzySize.Items"),
        resources.GetString("cbFuzzySize.Items1"),
        resources.GetString("cbFuzzySize.Items2")});
      this.cbFuzzySize.Name = "cbFuzzySize";
      this.cbFuzzySize.Sorted = true;
      // 
      // chFuzzySearch
      // 
      resources.ApplyResources(this.chFuzzySearch, "chFuzzySearch");
      this.chFuzzySearch.Name = "chFuzzySearch";
      this.chFuzzySearch.Tag = "";
      this.chFuzzySearch.UseVisualStyleBackColor = true;
      this.chFuzzySearch.CheckedChanged += new EventHandler(this.chFuzzySearch_CheckedChanged);
      // 
      // chFilterIgnoreSpace
      // 
      resources.ApplyResources(this.chFilterIgnoreSpace, "chFilterIgnoreSpace");
      this.chFilterIgnoreSpace.Name = "chFilterIgnoreSpace";
      this.chFilterIgnoreSpace.Tag = "";
      this.chFilterIgnoreSpace.UseVisualStyleBackColor = true;
      // 
      // chFindPattern
      // 
      resources.ApplyResources(this.chFindPattern, "chFindPattern");
      this.chFindPattern.Name = "chFindPattern";
      this.chFindPattern.Tag = "";
      this.chFindPattern.UseVisualStyleBackColor = true;
      // 
      // chFilterEmpty
      // 
      resources.ApplyResources(this.chFilterEmpty, "chFilterEmpty");
      this.chFilterEmpty.Name = "chFilterEmpty";
      this.chFilterEmpty.Tag = "";
      this.chFilterEmpty.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // comboOperation
      // 
      this.comboOperation.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboOperation.FormattingEnabled = true;
      this.comboOperation.Items.AddRange(new object[] {
        resources.GetString("comboOperation.Items"),
        resources.GetString("comboOperation.Items1")});
      resources.ApplyResources(this.comboOperation, "comboOperation");
      this.comboOperation.Name = "comboOperation";
      this.comboOperation.SelectedIndexChanged += new EventHandler(this.comboOperation_SelectedIndexChanged);
      // 
      // textBox
      // 
      resources.ApplyResources(this.textBox, "textBox");
      this.textBox.Name = "textBox";
      this.textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
      this.textBox.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
      // 
      // chNotAlarm
      // 
      resources.ApplyResources(this.chNotAlarm, "chNotAlarm");
      this.chNotAlarm.Name = "chNotAlarm";
      this.chNotAlarm.UseVisualStyleBackColor = true;
      // 
      // PlatePanelFilter
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.groupBox);
      this.Name = "PlatePanelFilter";
      this.groupBox.ResumeLayout(false);
      this.groupBox.PerformLayout();
      ((ISupportInitialize)(this.numericUpDownMinCount)).EndInit();
      ((ISupportInitialize)(this.numericUpDownDelta)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
