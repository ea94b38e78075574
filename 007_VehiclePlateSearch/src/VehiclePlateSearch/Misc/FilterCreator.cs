/*
 * Builds Filter objects for database queries, each a field name with one or more conditions, and
 * can collect them in a FilterCollection. Every builder gets its expression helper from
 * FilterDetailQuery.Handle.Expression and returns null when that helper is missing, the field name
 * is empty, or there is nothing to match. Range builders turn optional bounds into comparison or
 * Between conditions. List builders copy prepared condition strings. String builders split user
 * text into quoted conditions, optionally using LIKE. When a filter has more than one condition,
 * the caller's FieldCompareOperation decides how they combine.
 */
using System;
using DRAREREX.Misc.Database.Interface;
using System.Collections.Generic;
using DRAREREX.Misc.Database.Implementation;

namespace VehiclePlateSearch.Misc
{
    /// <summary>
    /// осуществляет создание группы условий для фильтра Filter
    /// </summary>
    class FilterCreator : IFilterCreator
    {
        /// <summary>
        /// Literal condition texts that are used without the expression helper; "NULL" is written
        /// for a null list entry.
        /// </summary>
        const string CONDITION_NULL = "NULL";
        const string CONDITION_IS_NULL = "IS NULL";
        const string CONDITION_EMPTY_VARCHAR = "LIKE ''";
        const string CONDITION_IS_NOT_NULL = "IS NOT NULL";


        #region Fields
        /// <summary>
        /// Collects the filters passed to Add or Copy; the Filter property returns this same
        /// collection, not a copy.
        /// </summary>
        FilterCollection filterCollection = new FilterCollection();

        #endregion

        #region Constructors

        public FilterCreator()
        { }

        #endregion

        #region Properties

        public FilterCollection Filter
        {
            get { return filterCollection; }
        }

        #endregion

        #region Methods

        public void Add(Filter filter)
        {
            // Null filters are ignored, so builder results can be passed straight in.
            if (filter != null)
            {
                filterCollection.Add(filter);
            }
        }

        public void Copy(FilterCollection fc)
        {
            // A null collection does nothing; otherwise each filter is appended through Add.
            if (fc == null)
                return;

            foreach (Filter filter in fc)
            {
                Add(filter);
            }
        }

        public Filter CreateRangeFilter(string filterName, object min, object max)
        {
            // Inclusive bounds: a min alone gives >= and a max alone gives <=.
            return buildRangeFilter(filterName, min, max, true);
        }

        /// <summary>
        /// Создает фильтр без граничных условий
        /// </summary>
        /// <param name="filterName">Название поля</param>

        public Filter CreateMinMaxFilter(string filterName, object min, object max)
        {
            // Strict bounds: a min alone gives > and a max alone gives <.
            return buildRangeFilter(filterName, min, max, false);
        }

        /// <summary>
        /// Both bounds null gives null. With both present, Between is used whatever the flag is.
        /// Example: min 5 and max null with boundaries on gives GreatOrEqual(5); with boundaries
        /// off it gives Great(5). Exceptions are traced and give a null result.
        /// </summary>
        private Filter buildRangeFilter(string filterName, object min, object max, bool useBoundaryConditions)
        {
            try
            {
                IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
                bool isEmptyMin = (min == null);
                bool isEmptyMax = (max == null);
                if ((isEmptyMin && isEmptyMax) || exp == null || String.IsNullOrEmpty(filterName))
                    return null;

                Filter fltr = new Filter();
                fltr.Fld = filterName;

                if (!isEmptyMin && isEmptyMax)
                    fltr.CondCollection.Add().Val = useBoundaryConditions ? exp.GreatOrEqual(min) : exp.Great(min);
                else if (!isEmptyMax && isEmptyMin)
                    fltr.CondCollection.Add().Val = useBoundaryConditions ? exp.LessOrEqual(max) : exp.Less(max);
                else
                    fltr.CondCollection.Add().Val = exp.Between(min, max);
                return fltr;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("AddRangeFilter exception: {0}", ex.Message));
            }

            return null;
        }

        public Filter CreateFilterFromString(string filterName, string src, string[] splitters, FieldCompareOperation operation)
        {
            // Shortcut that matches each piece exactly.
            return CreateFilterFromString(filterName, src, splitters, operation, TypeTextSearch.Equals);
        }

        public Filter CreateFilterFromList(string filterName, string[] lstObject, FieldCompareOperation operation)
        {
            // Copies the array into a List<object> and matches its entries exactly.
            return CreateFilterFromList(filterName, new List<object>(lstObject), operation);
        }

        public Filter CreateFilterFromList(String filterName, List<object> lstObject, FieldCompareOperation operation)
        {
            return CreateFilterFromList(filterName, lstObject, operation, TypeTextSearch.Equals);
        }

        public Filter CreateFilterFromList(String filterName, List<object> lstObject, FieldCompareOperation operation, bool addIsNull)
        {
            return CreateFilterFromList(filterName, lstObject, operation, TypeTextSearch.Equals, addIsNull);
        }

        public Filter CreateFilterFromList(String filterName, List<object> lstObject, FieldCompareOperation operation, TypeTextSearch typeTextSearch)
        {
            // lstObject must not be null; an empty list gives null. In Equals mode each entry's
            // ToString is used as given, so callers pass finished conditions such as ='Red'; other
            // modes wrap it with Like. A null entry becomes the literal NULL.
            IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
            Filter fltr = null;
            if (!string.IsNullOrEmpty(filterName) && lstObject.Count > 0 && exp != null)
            {
                fltr = new Filter();
                fltr.Fld = filterName;


                foreach (object o in lstObject)
                {
                    if (o == null)
                    {
                        fltr.CondCollection.Add().Val = CONDITION_NULL;
                    }
                    else
                    {
                        fltr.CondCollection.Add().Val = typeTextSearch == TypeTextSearch.Equals ? o.ToString() : exp.Like(o.ToString());
                    }

                }

                // For this field an IS NULL condition is always added, so rows without that value
                // also match.
                if (filterName == "ext_dbs.db_id") // расширенные критерии
                {
                    fltr.CondCollection.Add().Val = CONDITION_IS_NULL;
                }

                // A single condition needs no combining operator; two or more take it from
                // operation.
                if (fltr.CondCollection.Count > 1)
                {
                    fltr.Oper = exp.GetOperation(operation);
                }
            }
            return fltr;
        }

        public Filter CreateFilterFromList(String filterName, List<object> lstObject, FieldCompareOperation operation, TypeTextSearch typeTextSearch, bool addIsNull)
        {
            IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
            Filter fltr = null;
            if (!String.IsNullOrEmpty(filterName) && lstObject.Count > 0 && exp != null)
            {
                fltr = new Filter();
                fltr.Fld = filterName;


                foreach (object o in lstObject)
                {
                    if (o == null)
                    {
                        fltr.CondCollection.Add().Val = CONDITION_NULL;
                    }
                    else
                    {
                        fltr.CondCollection.Add().Val = typeTextSearch == TypeTextSearch.Equals ? o.ToString() : exp.Like(o.ToString());
                    }
                }

                // Unlike the four-argument overload, this IS NULL condition is added only when
                // addIsNull is true.
                if (addIsNull && filterName == "ext_dbs.db_id") // расширенные критерии
                {
                    fltr.CondCollection.Add().Val = CONDITION_IS_NULL;
                }

                if (fltr.CondCollection.Count > 1)
                {
                    fltr.Oper = exp.GetOperation(operation);
                }
            }
            return fltr;
        }

        public Filter CreateIsNotNullFilter(string filterName)
        {
            IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
            Filter fltr = null;
            // Adds a literal IS NOT NULL condition; the expression helper must exist even though
            // it is not used to build the condition.
            if (!String.IsNullOrEmpty(filterName) && exp != null)
            {
                fltr = new Filter();
                fltr.Fld = filterName;
                fltr.CondCollection.Add().Val = CONDITION_IS_NOT_NULL;
            }
            return fltr;
        }

        public Filter CreateFilter(string filterName, object value)
        {
            IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
            Filter filter = null;
            // A null value gives null rather than an equality with NULL.
            if (!String.IsNullOrEmpty(filterName) && value != null && exp != null)
            {
                filter = new Filter();
                filter.Fld = filterName;
                filter.CondCollection.Add().Val = exp.Equal(value);
            }
            return filter;
        }
        
        public Filter CreateFilterFromString(string filterName, string src, string[] splitters, FieldCompareOperation operation, TypeTextSearch typeTextSearch)
        {
            // Delegates with isSearchEmpty false, so an empty src gives null.
            return CreateFilterFromString(filterName, src, splitters, operation, typeTextSearch, false);
        }

        public Filter CreateFilterFromString(string filterName, string src, string[] splitters, FieldCompareOperation operation, TypeTextSearch typeTextSearch, bool isSearchEmpty)
        {
            IDataBaseExpression exp = FilterDetailQuery.Handle.Expression;
            Filter fltr = null;
            // Needs either src text or isSearchEmpty, plus a field name and an expression helper.
            if ((isSearchEmpty || !string.IsNullOrEmpty(src)) && !String.IsNullOrEmpty(filterName) && exp != null)
            {
                fltr = new Filter();

                // Matching empty values adds both LIKE '' and IS NULL, so empty strings and nulls
                // both match.
                if (isSearchEmpty)
                {
                    fltr.CondCollection.Add().Val = CONDITION_EMPTY_VARCHAR;
                    fltr.CondCollection.Add().Val = CONDITION_IS_NULL;
                }

                if (!string.IsNullOrEmpty(src))
                {                    
                    // Pieces are not trimmed. If src holds only separators and isSearchEmpty is
                    // false, the filter is returned with its field set but no conditions.
                    string[] list = src.Split(splitters, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string str in list)
                    {
                        string val;
                        if (!string.IsNullOrEmpty(str))
                        {
                            // Quotes are doubled first. Line breaks still inside a piece become
                            // __, which in a LIKE pattern matches any two characters.
                            string sString = str.Replace("'", "''");
                            sString = sString.Replace("\r\n", "__");
                            Cond cnd = fltr.CondCollection.Add();
                            // A piece that already contains one of the helper's search-expression
                            // characters goes to Like unchanged. Otherwise, Like and
                            // FullTextSearch wrap it as %text% and Equals compares exactly.
                            // Example: src AB1,C'D with splitter "," in Like mode gives
                            // Like(%AB1%) and Like(%C''D%).
                            bool isSearchTextExpression = sString.IndexOfAny(exp.SearchTextExpression()) != -1;
                            bool isLike = typeTextSearch == TypeTextSearch.Like || typeTextSearch == TypeTextSearch.FullTextSearch;

                            if (isSearchTextExpression)
                                val = exp.Like(sString);
                            else if (isLike)
                                val = exp.Like(String.Format("%{0}%", sString));
                            else
                                val = exp.Equal(sString);

                            cnd.Val = val;
                        }

                    }
                }

                if (fltr.CondCollection.Count > 1)
                {
                    fltr.Oper = exp.GetOperation(operation);
                }

                // The field name is assigned last because nothing above reads it.
                fltr.Fld = filterName;
            }
            return fltr;
        }
        #endregion
    }
}
