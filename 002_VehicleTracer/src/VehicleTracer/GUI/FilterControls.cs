/*
 * WinForms editors that each turn a FilterElement's events into control state and back. The base
 * constructor makes the element through a virtual factory and wires three virtual handlers, so
 * each subclass overrides only the ones it needs. The OnFiltersChanged handlers rebuild the
 * entries, OnNewFilterValues handlers show the values given, and OnFilterValuesNeeded handlers
 * collect the chosen values, leaving e.Values unset when nothing should be filtered.
 */
namespace VehicleTracer.GUI
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using DRAREREX.Misc;
  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

  /// <summary>
  /// Base of the WinForms filter editors: it owns the FilterElement and reacts to it through the
  /// virtual handlers.
  /// </summary>
  internal class FilterControl : UserControl
  {
    private readonly FilterElement _filterElement;

    public FilterControl()
    {
      // This virtual call runs before any subclass constructor body, so an override may use only
      // fields set by initializers, as FilterControlCheck's list is.
      _filterElement = CreateFilterElement();
      _filterElement.OnFiltersChanged += OnFiltersChanged;
      _filterElement.OnNewFilterValues += OnNewFilterValues;
      _filterElement.OnFilterValuesNeeded += OnFilterValuesNeeded;
    }

    public FilterElement FilterElement { get { return _filterElement; } }

    public string FieldName
    {
      get { return FilterElement.FieldName; }
      set { FilterElement.FieldName = value; }
    }

    protected virtual FilterElement CreateFilterElement() { return new FilterElement(); }
    protected virtual void OnFiltersChanged(object sender, EventArgs e) { }
    protected virtual void OnNewFilterValues(object sender, ContainingEventArgs<object[]> e) { }
    protected virtual void OnFilterValuesNeeded(object sender, FilterElement.ValuesNeededEventArgs e) { }
  }

  /// <summary>
  /// A titled box with the operation list first; the editors of a subclass go beside it. List
  /// entry 0 is "no filter", so entry n is selector item n-1.
  /// </summary>
  internal class FilterControlCombo : FilterControl
  {
    protected GroupBox groupBox1;
    protected ComboBox comboBox1;

    public FilterControlCombo()
    {
      groupBox1 = new GroupBox { Dock = DockStyle.Fill };
      comboBox1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(6, 19), Width = 160 };
      // Entry 0 is the placeholder, so combo entry 3 selects selector item 2 and entry 0 sets -1.
      comboBox1.SelectedIndexChanged += (sender, e) => Selector.SelectedIndex = comboBox1.SelectedIndex - 1;
      groupBox1.Controls.Add(comboBox1);
      Controls.Add(groupBox1);
      Selector.OnSelectedChanged += OnSelectedChanged;
    }

    protected override FilterElement CreateFilterElement() { return new FilterOperationSelector(); }

    protected FilterOperationSelector Selector { get { return FilterElement as FilterOperationSelector; } }

    public FilterOperation[] AvailableFilters
    {
      get { return Selector.AvailableFilters; }
      set { Selector.AvailableFilters = value; }
    }

    public string Title
    {
      get { return groupBox1.Text; }
      set { groupBox1.Text = value; }
    }

    protected virtual void OnSelectedChanged(object sender, EventArgs e)
    {
      // Setting the combo raises SelectedIndexChanged, which writes back to the selector;
      // comparing first stops that round trip from repeating, and Math.Min keeps an index past the
      // list on its last entry.
      if (comboBox1.SelectedIndex != Selector.SelectedIndex + 1)
        comboBox1.SelectedIndex = Math.Min(Selector.SelectedIndex + 1, comboBox1.Items.Count - 1);
    }

    protected override void OnFiltersChanged(object sender, EventArgs e)
    {
      comboBox1.Items.Clear();
      // The empty FilterItem is the "no filter" entry at index 0.
      comboBox1.Items.Add(new FilterItem());
      foreach (FilterItem item in Selector.Items)
        comboBox1.Items.Add(item);
    }
  }

  /// <summary>
  /// One value of an enumeration: the chosen entry is the value.
  /// </summary>
  internal class FilterControlEnum : FilterControlCombo
  {
    protected override FilterElement CreateFilterElement() { return new FilterOperationSelectorEnum(); }

    protected override void OnNewFilterValues(object sender, ContainingEventArgs<object[]> e)
    {
      if (e.Data == null || e.Data.Length == 0)
        return;
      // Entries match on their first value against the first value given; an unknown value clears
      // the selection, while null or empty data keeps the current one.
      int index = Selector.Items.FindIndex(item => Equals(item.Values[0], e.Data[0]));
      if (index >= 0)
        Selector.SelectedIndex = index;
      else
        Selector.Reset();
    }

    protected override void OnFilterValuesNeeded(object sender, FilterElement.ValuesNeededEventArgs e)
    {
      // With no operation chosen, e.Values is left as it was.
      if (!Selector.FilterEmpty)
        e.Values = Selector.SelectedFilter.Values;
    }
  }

  /// <summary>
  /// Any of the checked entries; with all checked, no criterion.
  /// </summary>
  internal class FilterControlCheck : FilterControl
  {
    /// <summary>
    /// A field initializer, so the list already exists when the base constructor calls back.
    /// </summary>
    private readonly CheckedListBox _checks = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

    public FilterControlCheck()
    {
      Controls.Add(_checks);
    }

    protected override FilterElement CreateFilterElement() { return new FilterOperationSelectorCheck(); }

    protected override void OnFiltersChanged(object sender, EventArgs e)
    {
      _checks.Items.Clear();
      foreach (FilterItem item in FilterElement.Items)
        _checks.Items.Add(item, true);
    }

    protected override void OnNewFilterValues(object sender, ContainingEventArgs<object[]> e)
    {
      // A null array leaves the checks as they are; an empty one unchecks every entry.
      if (e.Data == null)
        return;
      for (int i = 0; i < _checks.Items.Count; i++)
        _checks.SetItemChecked(i, Array.IndexOf(e.Data, ((FilterItem)_checks.Items[i]).Values[0]) >= 0);
    }

    protected override void OnFilterValuesNeeded(object sender, FilterElement.ValuesNeededEventArgs e)
    {
      // Example: with entries A, B, C and only A and C checked, e.Values becomes [A's value, C's
      // value]; with none checked it is an empty array.
      if (_checks.CheckedItems.Count == _checks.Items.Count)
        return;
      var values = new List<object>();
      foreach (FilterItem item in _checks.CheckedItems)
        values.Add(item.Values[0]);
      e.Values = values.ToArray();
    }
  }
}
