/*
 * Check-list filter panel for plate colours. UpdateItems rebuilds the list and folds items with
 * the same basic and extra colour into one entry, whose IdenticalTags collect the other items'
 * tags. CreateFilter then passes the tags of all checked entries to the filter creator as a single
 * list joined by Operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Misc;
using DRAREREX.Misc.Database;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Misc.Database.Interface;

using VehiclePlateSearch.UI;
using VehicleTracerCommon.GUI;
using VehiclePlateSearch.Misc;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.AdditionallyUI
{
  public class PlateColorPanelFilter : UserControl, IUserFilterInterface, IResetable
  {
    public PlateColorPanelFilter()
    {
      InitializeComponent();
      DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);

      reset();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public override string Text
    {
      get { return groupBox.Text; }
      set { groupBox.Text = value; }
    }

    /// <summary>
    /// Clears and rebuilds the list. Every newly added entry starts in the DefaultCheckStatus
    /// state.
    /// </summary>
    public void UpdateItems(IEnumerable<ContainerItem<object>> items)
    {
      chkBox.Items.Clear();

      foreach (ContainerItem<object> item in items)
      {
        bool isIdentity = false;
        PlateColor c1 = item.Tags as PlateColor;

        // Entries in the list never share a colour pair, so at most one entry can match the
        // incoming item.
        foreach (ContainerItem<object> citem in chkBox.Items)
        {
          PlateColor c2 = citem.Tags as PlateColor;
          if (c2 != null && c2.BasicColor == c1.BasicColor && c2.ExtraColor == c1.ExtraColor)
          {
            isIdentity = true;
            citem.IdenticalTags.Add(item.Tags);
          }
        }

        if (!isIdentity)
          chkBox.Items.Add(item, DefaultCheckStatus);
      }
    }
    /// <summary>
    /// Event form of UpdateItems. The rebuild is passed, with the event's data, to CSU.BeginInvoke
    /// instead of being run inline.
    /// </summary>
    public void OnUpdateItems(object sender, ContainingEventArgs<IEnumerable<ContainerItem<object>>> e)
    {
      CSU.BeginInvoke(new Action<IEnumerable<ContainerItem<object>>>(UpdateItems), e.Data);
    }

    private bool _defaultCheckStatus = false;
    [Browsable(true)]
    public bool DefaultCheckStatus 
    {
      get { return _defaultCheckStatus; }
      set { _defaultCheckStatus = value; }
    }

    [Browsable(true)]
    public string FilterName
    {
      get { return Tag as string; }
      set { Tag = value; }
    }

    [Browsable(false)]
    public virtual FieldCompareOperation Operation
    {
      get { return FieldCompareOperation.OR; }
    }

    /// <summary>
    /// Returns null while the panel is disabled or hidden. When nothing is checked, an empty list
    /// still goes to the creator.
    /// </summary>
    public Filter CreateFilter(IFilterCreator filterCreator)
    {
      if (!Enabled || !Visible)
        return null;

      List<object> values = new List<object>();
      // An entry contributes all of its IdenticalTags, so one check covers every folded duplicate.
      foreach (ContainerItem<object> item in this.chkBox.CheckedItems)
        values.AddRange(item.IdenticalTags);

      return filterCreator.CreateFilterFromList(FilterName, values, Operation);
    }

    public void Reset()
    {
      reset();
    }
    /// <summary>
    /// Applies DefaultCheckStatus only to entries already present. When called from the constructor
    /// the list is still empty, so nothing changes.
    /// </summary>
    private void reset()
    {
      bool check = DefaultCheckStatus;
      for (int i = 0; i < chkBox.Items.Count; i++)
        chkBox.SetItemChecked(i, check);
    }

    private IContainer components = null;
    private GroupBox groupBox;
    private CheckListBoxColor chkBox;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PlateColorPanelFilter));
      this.groupBox = new GroupBox();
      this.chkBox = new CheckListBoxColor();
      this.groupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.chkBox);
      resources.ApplyResources(this.groupBox, "groupBox");
      this.groupBox.Name = "groupBox";
      this.groupBox.TabStop = false;
      // 
      // chkBox
      // 
      this.chkBox.CheckOnClick = true;
      resources.ApplyResources(this.chkBox, "chkBox");
      this.chkBox.FormattingEnabled = true;
      this.chkBox.Name = "chkBox";
      // 
      // PlateColorPanelFilter
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.groupBox);
      this.Name = "PlateColorPanelFilter";
      this.groupBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
