/*
 * A captioned check list whose checked items become one OR filter for the search. Items arrive
 * through OnUpdateItems or UpdateItems and start checked or unchecked according to
 * DefaultCheckStatus. CreateFilter gathers the Tags of the checked items, and Reset returns every
 * item to that default. Each check change raises ItemCheckChanged with the item's Tags, then
 * CheckedItemsSelected with the count the list will have once the change is applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Misc;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Misc.Database.Interface;
using VehiclePlateSearch.Misc;
using VehiclePlateSearch.UI;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// How many items of a check list are checked after a change.
    /// </summary>
    public class CheckedSelectedItemCountEventArgs : EventArgs
    {
        public CheckedSelectedItemCountEventArgs(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }

    /// <summary>
    /// A check list of pick-list items under a caption. Its filter ORs the Tags of the checked items
    /// (an item's Tags may itself be a list of conditions).
    /// </summary>
    public class CheckListFilter : UserControl, IUserFilterInterface, IResetable
    {
        private readonly GroupBox groupBox = new GroupBox { Dock = DockStyle.Fill };
        /// <summary>
        /// CheckOnClick lets one click toggle an item; without IntegralHeight the list fills the
        /// group box exactly.
        /// </summary>
        private readonly CheckedListBox chkBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

        public CheckListFilter()
        {
            groupBox.Controls.Add(chkBox);
            Controls.Add(groupBox);
            chkBox.ItemCheck += chkBox_ItemCheck;
        }

        /// <summary>
        /// The group box's caption serves as the control's Text, and the attributes let the
        /// designer show and save it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get { return groupBox.Text; }
            set { groupBox.Text = value; }
        }

        [Browsable(true)]
        public bool DefaultCheckStatus { get; set; }

        [Browsable(true)]
        public string FilterName
        {
            // Kept in Tag and passed as the filter's name in CreateFilter.
            get { return Tag as string; }
            set { Tag = value; }
        }

        [Browsable(true)]
        public bool Sorted
        {
            get { return chkBox.Sorted; }
            set { chkBox.Sorted = value; }
        }

        public event EventHandler<CheckedSelectedItemCountEventArgs> CheckedItemsSelected;

        public event EventHandler<ItemCheckEventArgsEx> ItemCheckChanged;

        public void OnUpdateItems(object sender, ContainingEventArgs<IEnumerable<ContainerItem<object>>> e)
        {
            CSU.BeginInvoke(new Action<IEnumerable<ContainerItem<object>>>(UpdateItems), e.Data);
        }

        public void UpdateItems(IEnumerable<ContainerItem<object>> items)
        {
            // Replacing the items drops earlier checks; each new item takes DefaultCheckStatus.
            chkBox.Items.Clear();
            foreach (ContainerItem<object> item in items)
                chkBox.Items.Add(item, DefaultCheckStatus);
        }

        public Filter CreateFilter(IFilterCreator filterCreator)
        {
            // A disabled or hidden list adds no filter; Visible is also false while a parent is
            // hidden.
            if (!Enabled || !Visible)
                return null;

            List<object> values = new List<object>();
            foreach (ContainerItem<object> item in chkBox.CheckedItems)
            {
                // A list in Tags is flattened, so one item can stand for several values; any other
                // Tags, null included, adds one value.
                if (item.Tags is IList)
                    foreach (object tag in (IList)item.Tags)
                        values.Add(tag);
                else
                    values.Add(item.Tags);
            }

            // With nothing checked, the list of values passed on is empty.
            return filterCreator.CreateFilterFromList(FilterName, values, FieldCompareOperation.OR);
        }

        public void Reset()
        {
            // SetItemChecked goes through the same ItemCheck handling, so a reset can raise both
            // events.
            for (int i = 0; i < chkBox.Items.Count; i++)
                chkBox.SetItemChecked(i, DefaultCheckStatus);
        }

        private void chkBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var item = chkBox.Items[e.Index] as ContainerItem<object>;
            CSU.Call(this, ItemCheckChanged, new ItemCheckEventArgsEx(e.NewValue, item == null ? null : item.Tags));
            // ItemCheck fires before the change is applied, so CheckedItems still holds the old
            // state and is corrected by hand: with 2 checked, checking another gives 2 + 1 - 0 =
            // 3, and unchecking one gives 2 + 0 - 1 = 1.
            int count = chkBox.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : 0) - (e.CurrentValue == CheckState.Checked ? 1 : 0);
            CSU.Call(this, CheckedItemsSelected, new CheckedSelectedItemCountEventArgs(count));
        }
    }
}
