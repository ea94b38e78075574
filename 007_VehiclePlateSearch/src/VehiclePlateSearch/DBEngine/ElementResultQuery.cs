/*
 * Runs a paged query in two stages. The first stage asks every server only for key columns and
 * caches the combined, sorted id list in _commonTable. For each requested page, the second stage
 * takes the slice of that list and groups the ids by the server named in their tags column. It
 * then re-queries full rows only from those servers through the base Query. Contacts skip the
 * second database stage: the page is cut from the cached table and only its images are downloaded.
 * Connection changes go to the id query and trigger a fresh run once a page has been requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Data;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch.Misc;

namespace VehiclePlateSearch.DBEngine
{
    internal class ElementResultQuery : AbstractResultQuery
    {
        /// <summary>
        /// Запрос идентификаторов
        /// </summary>
        private readonly AbstractResultQuery _idsQuery;
		/// <summary>
		/// Общая результирующая таблица
		/// </summary>
		private DataTable _commonTable;
        /// <summary>
        /// Фильтры запроса
        /// </summary>
        private Dictionary<string, FilterCollection> _filters;
        /// <summary>
        /// Номер страницы
        /// </summary>
        private int _nPage = 0;
        /// <summary>
        /// Номер страницы относительно всего запроса
        /// </summary>
        protected int IndexLow { get { return _nPage * _nMaxPage; } }

        /// <summary>
        /// Верхний предел страницы
        /// </summary>
        protected int IndexHigh { get { return IndexLow + _nMaxPage; } }
        /// <summary>
        /// Конструктор для внешнего вызова
        /// </summary>
        /// <param name="invoker"></param>
        /// <param name="qt"></param>
        /// <param name="configure"></param>
        /// <param name="contactFilter"></param>
        public ElementResultQuery(ISynchronizeInvoke invoker, QueryType qt, ROOT configure, ContactFilter contactFilter, bool isNotAlarm = false)
          : this(invoker, qt, configure, new IdsResultQuery(invoker, qt, configure, contactFilter),contactFilter, isNotAlarm)
        {            
        }
        /// <summary>
        /// Общее количество записей на странице
        /// </summary>
        private int _nMaxPage = 2147483647;
        /// <summary>
        /// Stays true until the first paged Query, which keeps Requery from running queries while
        /// servers are still being added.
        /// </summary>
        private bool isFirstQuery = true;
        private bool isNotAlarm = false;
        public ElementResultQuery(ISynchronizeInvoke invoker, QueryType qt, ROOT configure, AbstractResultQuery idsQuery, ContactFilter contactFilter, bool notAlarm)
            : base(invoker, qt, configure, contactFilter)
        {
            // The id query owns the real server list; this object's own Connections only holds the
            // servers that are needed for the current page.
            _idsQuery = idsQuery;
            isNotAlarm = notAlarm;
        }
        /// <summary>
        /// Запрос по страницам
        /// </summary>
        /// <param name="nPage"></param>
        /// <param name="nMaxPage"></param>
        /// <param name="toCsv"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        public async Task<ResultQueryData> Query(int nPage, int nMaxPage, bool toCsv = false, bool isDesc = false)
        {
            // Cleared before any await, so connection changes made during or after this call
            // trigger Requery.
            isFirstQuery = false;
            _nMaxPage = nMaxPage;
            _nPage = nPage;
            // The id list is fetched only once and reused for later pages, until Requery resets
            // it.
            if (_commonTable == null)
            {
                var result = await _idsQuery.Query(false, isDesc, isNotAlarm);
                _commonTable = result.Result;
                ErrorTable = result.Error;
                // With no ids or any error, the first-stage table is returned as it is, and
                // TotalCount stays 0.
                if (_commonTable.Rows.Count == 0 || ErrorTable.Rows.Count > 0)
                {
                    return new ResultQueryData{Result = _commonTable, Error = result.Error, QueryType = QueryType};
                }
            }
            // Sorting runs on every page request, so a changed isDesc reorders the cached list
            // before the slice is taken.
            SortResult(ref _commonTable, isDesc);
            var res = await queryElement(toCsv, isDesc);
            // TotalCount is the size of the whole id list, not of the page.
            res.TotalCount = _commonTable.Rows.Count;
            return res;
        }

        public async Task InsertLog(string userName, string action)
        {
            // Only an empty string is replaced; CONTACTS, PLATES and EVENTS get a default action
            // name, and any other type keeps the empty action.
            if (action == "")
            {
                switch (QueryType)
                {
                    case QueryType.CONTACTS:
                        action = "SEARCH_CONTACTS";
                        break;
                    case QueryType.PLATES:
                        action = "SEARCH_PLATES";
                        break;
                    case QueryType.EVENTS:
                        action = "SEARCH_EVENTS";
                        break;
                }
            }
            // The user name comes first in this method and second in the call it forwards to.
            await _idsQuery.InsertLog(action, userName);
        }
        public override async Task<ResultQueryData> Query(bool toCsv = false, bool isDesc = false, bool isNotAlarm = false)
        {
            // Repeats the stored page and page size, and uses the isNotAlarm flag from the
            // constructor.
            return await Query(_nPage, _nMaxPage, toCsv, isDesc);
        }
        /// <summary>
        /// Запрос информации по идентификатору
        /// </summary>
        /// <param name="toCsv"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        private async Task<ResultQueryData> queryElement(bool toCsv= false, bool isDesc = false)
        {
            if (QueryType == QueryType.CONTACTS)
            {
                // The page covers rows IndexLow up to IndexHigh, exclusive; for example, page 2
                // with size 50 covers rows 100–149, cut short at the row count.
                var fromRecord = IndexLow;
                var toRecord = IndexHigh;
                var urls = new HashSet<string>();
                // CSV export collects no URLs and skips the image lookups below.
                if(!toCsv)
                {
                    // Rows are read through DefaultView, so the slice follows the view order.
                    for (var i = fromRecord; i < Math.Min(toRecord, _commonTable.Rows.Count); i++)
                    {
                        urls.Add(_commonTable.DefaultView[i].Row["frame_url"].ToString());
                        urls.Add(_commonTable.DefaultView[i].Row["plate_url"].ToString());
                    }
                }
                
                // In CSV mode the set is empty, so no downloads happen.
                var images = await LoadImages(urls.ToArray());

                // Clone copies the schema without rows. The cached table must therefore have
                // frame_image and plate_image columns for the assignments below.
                var result = _commonTable.Clone();

                for (var i = fromRecord; i < Math.Min(toRecord, _commonTable.Rows.Count); i++)
                {
                    var row = result.NewRow();

                    row["numbers_text"] = _commonTable.DefaultView[i].Row["numbers_text"];
                    row["count"] = _commonTable.DefaultView[i].Row["count"];
                    row["frame_id"] = _commonTable.DefaultView[i].Row["frame_id"];
                    row["tags"] = _commonTable.DefaultView[i].Row["tags"];

                    if (!toCsv)
                    {
                        row["frame_image"] = images[_commonTable.DefaultView[i].Row["frame_url"].ToString()];
                        row["plate_image"] = images[_commonTable.DefaultView[i].Row["plate_url"].ToString()];
                    }


                    result.Rows.Add(row);
                }

                return new ResultQueryData() { Result = result, Error = ErrorTable, QueryType = QueryType};
            }
            // Groups the page's ids by server, so each server is asked only for its own records.
            _filters = createFilterCollection(_commonTable, IndexLow, IndexHigh);
            // Запрос информации идентификаторам  и вывод результата
            base.ClearConnection();

            // Only servers that own rows on this page are added back. A server that has since been
            // removed gives null, which AddConnection ignores.
            foreach (var key in _filters.Keys)
            {
                await base.AddConnection(_idsQuery.GetConnection(key));
            }
            
            // Runs the base query on this object's trimmed connection set, and CreateQueryFilter
            // supplies each server's id filter.
            var result2 = await base.Query(toCsv, isDesc, isNotAlarm);            
            return result2;
        }
        /// <summary>
        /// Создание запроса
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="configure"></param>
        /// <returns></returns>
        protected override ROOT CreateQueryFilter(ConnectionHolder holder, ROOT configure)
        {
            var result = new ROOT();
            result.SelectCollection = configure.SelectCollection;
            result.SortCollection = configure.SortCollection;
            FilterCollection filter;
            // A server with no ids on this page keeps the empty ROOT's filter collection.
            if (_filters.TryGetValue(holder.Key, out filter))
            {
                result.FilterCollection = filter;               
            }
            return result;
        }
        /// <summary>
        /// Создание фильтра ролучения итоговой таблицы
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected Dictionary<string, FilterCollection> createFilterCollection(DataTable source, int fromRecord, int toRecord)
        {
            var filterCollection = new Dictionary<string, FilterCollection>();
            // Uses the same page bounds and DefaultView order as the contacts path.
            for (var i = fromRecord; i < Math.Min(toRecord, source.Rows.Count); i++)
            {
                FilterCollection filter = null;

                // The server name comes from the tags column that processResult added. Rows where
                // it is missing or not a string are skipped.
                var holder = source.DefaultView[i].Row["tags"] as string;
                if (!String.IsNullOrEmpty(holder))
                {
                    if (!filterCollection.TryGetValue(holder, out filter))
                    {
                        filter = new FilterCollection();
                        filterCollection[holder] = filter;
                    }

                    // A row with an event id is filtered by detection_events.id; otherwise it is
                    // filtered by plate_numbers.id.
                    var field = source.DefaultView[i].Row["detection_events.id"] != System.DBNull.Value
                        ? "detection_events.id"
                        : "plate_numbers.id";

                    Filter filterField = null;
                    // Reuses the filter already made for this field on this server, so all its ids
                    // become conditions of one filter.
                    foreach (Filter ff in filter)
                    {
                        if (ff.Fld == field)
                        {
                            filterField = ff;
                            break;
                        }
                    }
                    if (filterField == null)
                    {
                        // Conditions inside one filter are joined with OR. For example, event ids
                        // 5 and 7 on server A give a single detection_events.id filter with two
                        // values.
                        filterField = new Filter() { Fld = field, Oper = " OR " };
                        filter.Add(filterField);
                    }
                    var cond = new Cond() { Val = source.DefaultView[i].Row[field].ToString() };
                    
                    filterField.Add(cond);
                }
                
            }
            return filterCollection;
        }

        public override async Task AddConnection(ConnectionHolder holder)
        {
            // Servers are registered on the id query and never here; this object's Connections is
            // rebuilt for each page in queryElement.
            if (_idsQuery != null)
            {
                await _idsQuery.AddConnection(holder);
                await Requery();
            }
        }

        protected async Task Requery()
        {
            if (!isFirstQuery)
            {
                // Dropping the cache forces Query to rerun the id stage against the new server
                // set, and then reload the stored page.
                _commonTable = null;
                await Query(_nPage, _nMaxPage);
            }
        }
        public override async Task RemoveConnection(string key)
        {
            if (_idsQuery != null)
            {
                await _idsQuery.RemoveConnection(key);
                await Requery();
            }
        }
        /// <summary>
        /// Очистка серверов
        /// </summary>
        public override void ClearConnection()
        {
            if (_idsQuery != null)
            {
                // Only the id query's servers are cleared; the page connections are rebuilt on the
                // next queryElement call.
                _idsQuery.ClearConnection();
            }
        }
    }
}
