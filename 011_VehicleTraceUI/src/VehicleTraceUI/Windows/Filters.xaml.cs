/*
 * Modal dialog that edits a message filter through the FilterControl children of MainGrid. A
 * FiltersHolder receives the settings and those controls' filter elements, then is set up with the
 * incoming filter and three named selectors. OK copies the holder's filter into the public Filter
 * field, while cancelling leaves the field as it was passed in.
 */
using System.Collections.Generic;
using System.Windows;

using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;

using VehicleTraceUI.Controls;

namespace VehicleTraceUI.Windows
{
    public partial class Filters : WinModal
    {
        public Filters(Filter<ITracerMessage> filter, TracerClientSettings settings)
        {
            InitializeComponent();
            _holder = new FiltersHolder(settings, elements);
            this.Filter = filter;
            // The casts give null when a control's element is not of the expected selector type.
            _holder.Setup(this.Filter,
                CheckDetectors.FilterElement as FilterOperationSelectorCheck,
                EnumAlarm.FilterElement as FilterOperationSelectorEnum,
                EnumDirection.FilterElement as FilterOperationSelectorEnum);
            DRAREREX.Misc.UICtrl.UIMoveController.Handle.Add(new DRAREREX.Misc.UICtrl.WpfForm(this), true);
        }

        /// <summary>
        /// Rebuilt on every read; only direct children of MainGrid that are FilterControl
        /// contribute, and nested elements are not searched.
        /// </summary>
        private IList<IFilterElement> elements
        {
            get
            {
                List<IFilterElement> result = new List<IFilterElement>();
                foreach (UIElement child in MainGrid.Children)
                {
                    FilterControl fc = child as FilterControl;
                    if (fc != null)
                        result.Add(fc.FilterElement);
                }
                return result;
            }
        }

        public override void OnOk(object sender, RoutedEventArgs e)
        {
            this.Filter = _holder.Filter;
            base.OnOk(sender, e);
        }

        private void OnReset(object sender, RoutedEventArgs e)
        {
            _holder.Reset();
        }

        //-------

        private FiltersHolder _holder;
        public Filter<ITracerMessage> Filter;
    }
}
