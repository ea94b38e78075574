/*
 * Dialog that edits a tracer message filter through the filter controls placed on it. A
 * FiltersHolder built from the settings and the controls' filter elements receives the incoming
 * filter on Load and can reset it. It also supplies the result that OK copies into the public
 * Filter field. The two-argument constructor must be used, since the parameterless one leaves the
 * holder null and Load would then fail.
 */
namespace VehicleTracer.GUI 
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;
  using DRAREREX.LocalizationForm;
  using VehicleTracerCommon;
  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.Interfaces;

    internal partial class FiltersForm : Form
    {
      public FiltersForm() 
      {
        InitializeComponent();
        UILocalizer.Get().Localize(this);
      }

      /// <summary>
      /// Chaining to this() builds the controls before elements is read, so the holder receives the
      /// filter elements of those controls.
      /// </summary>
      public FiltersForm(Filter<ITracerMessage> filter, TracerClientSettings settings) : this()
      {
        _holder = new FiltersHolder(settings, elements);
        Filter = filter;
      }

      private FiltersHolder _holder;
      public Filter<ITracerMessage> Filter;

      private IContainer components;
      private FilterControlInt filterControlInt1;
      private FilterControlInt filterControlInt2;
      private Button button1;
      private FilterControlStr filterControlStr1;
      private FilterControlStr filterControlStr2;
      private FilterControlEnum filterControlEnum1;
      private FilterControlEnum filterControlEnum2;
      private FilterControlCheck filterControlCheck1;
      private Button btnReset;

      private void button1_Click(object sender, EventArgs e) 
      {
        DialogResult = DialogResult.OK;
        Filter = _holder.Filter;
        Close();
      }

      /// <summary>
      /// Builds a fresh list on each read, from the form's direct children only; a filter control
      /// nested inside another container is not collected.
      /// </summary>
      private IList<IFilterElement> elements 
      {
        get 
        {
          var res = new List<IFilterElement>();
          foreach (var ctrl in Controls) 
          {
            var fCtrl = ctrl as FilterControl;
            if (fCtrl != null)
              res.Add(fCtrl.FilterElement);
          }
          return res;
        }
      }

      private void FiltersForm_Load(object sender, EventArgs e) 
      {
        // The as casts pass null when a control's element has a different type.
        _holder.Setup(Filter, 
          filterControlCheck1.FilterElement as FilterOperationSelectorCheck,
          filterControlEnum1.FilterElement as FilterOperationSelectorEnum,
          filterControlEnum2.FilterElement as FilterOperationSelectorEnum);
      }

      private void btnReset_Click(object sender, EventArgs e) {
        _holder.Reset();
      }

      private void FiltersForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
        // Setting DialogResult on a modally shown form closes it, leaving Filter as it was.
        if (e.KeyCode == System.Windows.Forms.Keys.Escape)
        {
          DialogResult = DialogResult.Cancel;
        }
      }

      protected override void Dispose(bool disposing)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

    }
}
