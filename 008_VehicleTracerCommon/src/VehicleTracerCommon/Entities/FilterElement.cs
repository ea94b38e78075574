/*
 * Supplies filter criteria from user-interface elements. FilterElement is an ICriteriaSource whose
 * values are fetched through events rather than stored. Reading FilterValues asks an
 * OnFilterValuesNeeded handler for the values, and assigning it announces them on
 * OnNewFilterValues. Operation is NONE unless a subclass overrides it, so Filter.AddCriterias
 * skips a plain FilterElement. FilterItem is one selectable choice: an operation with an optional
 * value and display name.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon.Entities
{
    public class FilterElement : VehicleTracerCommon.Interfaces.IFilterElement, VehicleTracerCommon.Interfaces.ICriteriaSource, VehicleTracerCommon.Interfaces.IResetable
    {
        #region IFilterElement Members

        public event EventHandler OnFiltersChanged;

        public event DRAREREX.Misc.ContainingEventHandler<object[]> OnNewFilterValues;

        /// <summary>
        /// Items returns this same list, so callers that change Items change the element's choices.
        /// </summary>
        protected List<FilterItem> _items = new List<FilterItem>();

        public List<FilterItem> Items
        {
            get { return _items; }
        }

        protected void CallFiltersChanged()
        {
            DRAREREX.Misc.CSU.Call(this, OnFiltersChanged);
        }

        #endregion

        #region ICUSearchCriteriaSource Members

        /// <summary>
        /// Does nothing in this class, so a saved criterion is ignored unless a subclass overrides
        /// this method.
        /// </summary>
        public virtual void SetCriteria(Filter<ITracerMessage>.Criteria criteria)
        {
        }

        #region ICUSearchCriteria Members

        private string _fieldName;
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        public virtual VehicleTracerCommon.Interfaces.FilterOperation Operation
        {
            get { return VehicleTracerCommon.Interfaces.FilterOperation.NONE; }
        }

        public class ValuesNeededEventArgs : EventArgs
        {
            public object[] Values;
        }
        public event EventHandler<ValuesNeededEventArgs> OnFilterValuesNeeded;
        public object[] FilterValues
        {
            // Each read raises OnFilterValuesNeeded with fresh args and returns whatever a handler
            // put in Values. If no handler sets it, the result is null and Filter.AddCriterias
            // skips this criterion.
            get
            {
                ValuesNeededEventArgs e = new ValuesNeededEventArgs();
                DRAREREX.Misc.CSU.Call(this, OnFilterValuesNeeded, e);
                return e.Values;
            }
            // The value is not kept here; it is only passed to OnNewFilterValues handlers, so a
            // later read may return something else.
            set
            {
                DRAREREX.Misc.CSU.Call(this, OnNewFilterValues, value);
            }
        }

        #endregion


        #endregion

        #region IResetable Members

        public virtual void Reset()
        {
        }

        #endregion
    }

    /// <summary>
    /// One choice in a filter element: an operation, plus a value and a display name when the item
    /// is built from a value.
    /// </summary>
    public class FilterItem
    {
        #region Private Fields

        VehicleTracerCommon.Interfaces.FilterOperation _filter;
        object _value;
        string _name;

        #endregion

        #region Helpfull Methods

        /// <summary>
        /// Operation labels come from localized resources, built once when the type initializes; OR
        /// and NOTEQUAL have no entry.
        /// </summary>
        private static Dictionary<VehicleTracerCommon.Interfaces.FilterOperation, string> FillFilterNames()
        {
            return new Dictionary<VehicleTracerCommon.Interfaces.FilterOperation, string>
            {
                { VehicleTracerCommon.Interfaces.FilterOperation.NONE      , TracerResource.NoFilter },
                { VehicleTracerCommon.Interfaces.FilterOperation.MORE      , TracerResource.FilterMore },
                { VehicleTracerCommon.Interfaces.FilterOperation.LESS      , TracerResource.FilterLess },
                { VehicleTracerCommon.Interfaces.FilterOperation.BETWEEN   , TracerResource.FilterBetween },
                { VehicleTracerCommon.Interfaces.FilterOperation.EQUAL     , TracerResource.FilterEqual },
                { VehicleTracerCommon.Interfaces.FilterOperation.CONTAINS  , TracerResource.FilterContains },
                { VehicleTracerCommon.Interfaces.FilterOperation.ENDSWITH  , TracerResource.FilterEndsWith},
            };
        }

        private static Dictionary<VehicleTracerCommon.Interfaces.FilterOperation, string> _filterNames = FillFilterNames();

        #endregion

        public FilterItem() { }
        public FilterItem(VehicleTracerCommon.Interfaces.FilterOperation filter)
        {
            _filter = filter;
        }
        /// <summary>
        /// An item built from a value always means equality with that value.
        /// </summary>
        public FilterItem(Object value, string name)
        {
            _filter = VehicleTracerCommon.Interfaces.FilterOperation.EQUAL;
            _value = value;
            _name = name;
        }

        /// <summary>
        /// The name wins. Otherwise the operation's label is used; an operation with no entry makes
        /// the lookup throw, which is caught, so the empty string is returned.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_name)) return _name;

            try
            {
                string str = _filterNames[_filter];
                if (!string.IsNullOrEmpty(str)) return str;
            }
            catch { }

            return string.Empty;
        }

        #region Public Fields & Properies

        public bool Empty
        {
            get { return _filter == VehicleTracerCommon.Interfaces.FilterOperation.NONE; }
        }

        public VehicleTracerCommon.Interfaces.FilterOperation Operation
        {
            get { return _filter; }
        }

        /// <summary>
        /// Always one element, even when no value was given: an item built without a value yields
        /// an array holding null, never a null array.
        /// </summary>
        public object[] Values
        {
            get
            {
                return new object[] { _value };
            }
        }
        #endregion
    }
}
