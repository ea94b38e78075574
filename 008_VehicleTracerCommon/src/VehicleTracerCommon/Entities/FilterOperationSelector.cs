using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    /// <summary>
    /// A filter element whose criterion is one item chosen from a list: an operation (with the values
    /// the control gives), or for the Enum and Check forms, a value. Index -1 chooses nothing, which
    /// leaves the criterion out of the filter.
    /// </summary>
    public class FilterOperationSelector : FilterElement
    {
        private FilterOperation[] _availableFilters = new FilterOperation[0];
        private int _selectedIndex = -1;

        public event EventHandler OnSelectedChanged;

        /// <summary>
        /// The operations offered; setting them makes one item each and chooses none.
        /// </summary>
        public FilterOperation[] AvailableFilters
        {
            get { return _availableFilters; }
            set
            {
                _availableFilters = value ?? new FilterOperation[0];
                SetItems(_availableFilters.Select(operation => new FilterItem(operation)));
            }
        }

        /// <summary>
        /// An index outside the items chooses nothing.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                int index = value >= 0 && value < _items.Count ? value : -1;
                if (index == _selectedIndex)
                    return;
                _selectedIndex = index;
                CSU.Call(this, OnSelectedChanged);
            }
        }

        public FilterItem SelectedFilter
        {
            get { return _selectedIndex >= 0 ? _items[_selectedIndex] : null; }
        }

        public bool FilterEmpty
        {
            get { return SelectedFilter == null || SelectedFilter.Empty; }
        }

        public override FilterOperation Operation
        {
            get { return FilterEmpty ? FilterOperation.NONE : SelectedFilter.Operation; }
        }

        public void SetItems(IEnumerable<FilterItem> items)
        {
            _items.Clear();
            _items.AddRange(items);
            _selectedIndex = -1;
            CallFiltersChanged();
            CSU.Call(this, OnSelectedChanged);
        }

        public override void Reset()
        {
            SelectedIndex = -1;
        }

        /// <summary>
        /// Chooses the item of the criterion's operation and hands its values to the control.
        /// </summary>
        public override void SetCriteria(Filter<ITracerMessage>.Criteria criteria)
        {
            SelectedIndex = _items.FindIndex(item => item.Operation == criteria._filter_operation);
            FilterValues = criteria._filter_values;
        }
    }

    /// <summary>
    /// Whole numbers: between two bounds, equal, less or more.
    /// </summary>
    public class FilterOperationSelectorInt : FilterOperationSelector
    {
        public FilterOperationSelectorInt()
        {
            AvailableFilters = new[] { FilterOperation.BETWEEN, FilterOperation.EQUAL, FilterOperation.LESS, FilterOperation.MORE };
        }
    }

    /// <summary>
    /// Text: contains, equal or ends with.
    /// </summary>
    public class FilterOperationSelectorStr : FilterOperationSelector
    {
        public FilterOperationSelectorStr()
        {
            AvailableFilters = new[] { FilterOperation.CONTAINS, FilterOperation.EQUAL, FilterOperation.ENDSWITH };
        }
    }

    /// <summary>
    /// One of the options of an enumeration (alarm kinds, directions), compared as its number.
    /// </summary>
    public class FilterOperationSelectorEnum : FilterOperationSelector
    {
        public void SetOptions(IEnumerable<IOption> options)
        {
            SetItems(options.Select(option => new FilterItem(option.ToInt(), option.ToString())));
        }

        public override void SetCriteria(Filter<ITracerMessage>.Criteria criteria)
        {
            object value = criteria._filter_values != null && criteria._filter_values.Length > 0 ? criteria._filter_values[0] : null;
            SelectedIndex = _items.FindIndex(item => Equals(item.Values[0], value));
            FilterValues = criteria._filter_values;
        }
    }

    /// <summary>
    /// Any of the checked values: the control gives the checked ones, or none when all are checked.
    /// </summary>
    public class FilterOperationSelectorCheck : FilterOperationSelector
    {
        public override FilterOperation Operation
        {
            get { return _items.Count > 0 ? FilterOperation.OR : FilterOperation.NONE; }
        }

        public override void SetCriteria(Filter<ITracerMessage>.Criteria criteria)
        {
            FilterValues = criteria._filter_values;
        }

        /// <summary>
        /// The control checks every item again.
        /// </summary>
        public override void Reset()
        {
            CallFiltersChanged();
        }
    }
}
