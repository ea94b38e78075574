/*
 * Builds one combined search filter from the panel's filter controls, and resets them all, finding
 * those controls by reflection over the panel's fields. The Filter getter asks each field that
 * implements IUserFilterInterface for a filter through one shared FilterCreator. It then adds the
 * direction and has-comment conditions, because the plain combo box and check box cannot produce
 * filters themselves. The constructor wires each list control to the update event of its matching
 * lookup list, so items arrive whenever those lists refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.LocalizationForm;
using DRAREREX.Misc.Database.Implementation;
using DRAREREX.Misc.Reflection;
using VehiclePlateSearch.Misc;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.Misc.DbConverter;

namespace VehiclePlateSearch.UI
{
    public partial class FilterPanel : UserControl, VehicleTracerCommon.Interfaces.IResetable
    {
        // Is event or search form.
        private bool _isEvents;

        public FilterCollection Filter
        {
            get
            {
                FilterCreator creator = new FilterCreator();
                // Each field value found here is asked for a filter; null values and null filters
                // add nothing.
                IEnumerable<IUserFilterInterface> list = ReflectionHelper.FindFieldValues<IUserFilterInterface>(this);
                foreach (IUserFilterInterface item in list)
                {
                    if (item != null)
                    {
                        Filter filter = item.CreateFilter(creator);

                        if (filter != null)
                        {
                            creator.Add(filter);
                        }
                    }
                }

                // Index 0 means any direction and adds no condition; index n filters on value n -
                // 1, so index 3 filters plate_numbers.plate_direction on 2.
                if (cmbBoxDirection.SelectedIndex > 0)
                {
                    creator.Add(creator.CreateFilter(cmbBoxDirection.Tag as string, cmbBoxDirection.SelectedIndex - 1));
                }

                // When checked, results are limited to rows whose comment is not null.
                if (checkBoxComment.Checked)
                {
                    creator.Add(creator.CreateIsNotNullFilter(checkBoxComment.Tag as string));
                }

                return creator.Filter;
            }
        }

        public FilterPanel()
        {
            // Must run first, because the fields used below are created in InitializeComponent.
            InitializeComponent();

            UILocalizer.Get().Localize(this);

            // Starts at the no-direction entry so a fresh panel adds no direction condition.
            cmbBoxDirection.SelectedIndex = 0;

            // Связываем элементы CheckBox со справочниками.
            FilterDetailQuery.Handle.GetBaseObjectLst<DetectorBaseObjectLst>().OnUpdateItems +=
                checkListDetector.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<CountryObjectLst>().OnUpdateItems +=
                checkListCountries.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<NumberRegionBaseObjectLst>().OnUpdateItems +=
                checkListNumberRegion.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<NumberRegionTextBaseObjectLst>().OnUpdateItems +=
                checkListNumberRegionText.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<PlateColorBaseObjectLst>().OnUpdateItems +=
                plateColorPanelFilter.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<CameraBaseObjectLst>().OnUpdateItems +=
                checkListCameras.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<ExDbBaseObjectLst>().OnUpdateItems +=
                checkListLPRDB.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<BrandBaseObjectLst>().OnUpdateItems +=
                checkListBrand.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<ModelBaseObjectLst>().OnUpdateItems +=
                checkListModel.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<TypeBaseObjectLst>().OnUpdateItems +=
                checkListType.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<VehicleColorBaseObjectLst>().OnUpdateItems +=
                checkListVehicleColor.OnUpdateItems;

            FilterDetailQuery.Handle.GetBaseObjectLst<CategoryBaseObjectLst>().OnUpdateItems +=
                checkListCategory.OnUpdateItems;
        }

        public bool IsEvents
        {
            get { return _isEvents; }
            set
            {
                _isEvents = value;
                // Only visibility changes here; Filter still queries validityPanelFilter like any
                // other field.
                validityPanelFilter.Visible = !_isEvents;
            }
        }

        [Browsable(true)]
        public event System.EventHandler<VehiclePlateSearch.AdditionallyUI.CheckedSelectedItemCountEventArgs> DetectorCheckedItemsSelected
        {
            // Subscriptions pass straight through to checkListDetector, so the panel keeps no
            // handlers of its own.
            add
            {
                checkListDetector.CheckedItemsSelected += value;
            }
            remove
            {
                checkListDetector.CheckedItemsSelected -= value;
            }
        }

        #region IResetable Members

        public void Reset()
        {
            // Resets every field that implements IResetable; the combo box and check box do not
            // implement it, so they are restored by hand below.
            IEnumerable<VehicleTracerCommon.Interfaces.IResetable> resetableFields = ReflectionHelper.FindFieldValues<VehicleTracerCommon.Interfaces.IResetable>(this);
            
            foreach (VehicleTracerCommon.Interfaces.IResetable item in resetableFields)
            {
                if (item != null)
                {
                    item.Reset();
                }
            }

            // Returns to index 0, which Filter treats as no direction condition.
            this.cmbBoxDirection.SelectedIndex = 0;
            this.checkBoxComment.Checked = false;
        }

        #endregion IResetable Members

        public int Delta
        {
            get
            {
                // Passed through from platePanelFilter, as is MinCount below.
                return platePanelFilter.Delta;
            }
        }

        public int MinCount
        {
            get { 
                return platePanelFilter.MinCount; 
            }
        }
    }
}
