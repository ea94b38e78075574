/*
 * Runs one database query against several servers at once, merges their tables into one result and
 * collects failures in a separate error table. Servers are kept in Connections by name, and a
 * subclass supplies the per-server ROOT filter through CreateQueryFilter. Query clears both tables
 * and runs queryPage for each connection in parallel. It merges the pages, converts times to local
 * time and sorts by frames.time when that column exists. Outside CSV export, processResult tags
 * each row with its server name and fills empty image cells by downloading from that server's REST
 * image endpoint through LoadImages. ResultTable and ErrorTable are instance state that each Query
 * call clears and refills, and merge and SortResult may replace ResultTable with a new table.
 */
using DRAREREX.Misc.Database.Implementation;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VehiclePlateSearch.Details;
using VehiclePlateSearch.Misc;
using VehicleTracerCommon;

namespace VehiclePlateSearch.DBEngine
{
    /// <summary>
    /// Subclasses differ mainly in CreateQueryFilter, which decides what each server is asked for;
    /// connection handling, merging, sorting and error collection live here.
    /// </summary>
    internal abstract class AbstractResultQuery
    {
        /// <summary>
        /// notifier
        /// </summary>
        protected ISynchronizeInvoke _invoker;

        /// <summary>
        /// Тип запроса
        /// </summary>
        public QueryType QueryType { get; private set; }
	    /// <summary>
	    /// Фильтр запроса
	    /// </summary>
        public ROOT Configure { get; private set; }
        /// <summary>
        /// Фильтр контактов
        /// </summary>
        public ContactFilter ContactFilter { get; private set; }
        /// <summary>
        /// Таблица результата запроса
        /// </summary>
        protected DataTable ResultTable = new DataTable();
        /// <summary>
        /// Таблица ошибок
        /// </summary>
        protected DataTable ErrorTable = new DataTable();
        /// <summary>
        /// Коллекция серверов
        /// </summary>
        protected readonly Dictionary<string, ConnectionHolder> Connections = new Dictionary<string, ConnectionHolder>();
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="invoker">проверка запуска в основном потоке</param>
		/// <param name="type">Тип запроса</param>
		/// <param name="configure">Фильтр запроса</param>
        /// <param name="contactFilter">Фильтр контактов</param>
        public AbstractResultQuery(ISynchronizeInvoke invoker, QueryType type, ROOT configure, ContactFilter contactFilter)
        {
            _invoker = invoker;
            QueryType = type;
            Configure = configure;
            ContactFilter = contactFilter;
        }
        /// <summary>
        /// Добавить список серверов
        /// </summary>
        /// <param name="holders">Коллекция серверов</param>
	    public virtual async Task AddConnections(IEnumerable<ConnectionHolder> holders)
	    {
	        foreach (var c in holders)
	        {
	            await AddConnection(c);
	        }
	    }
		/// <summary>
		/// Добавить сервер
		/// </summary>
		/// <param name="holder">Информация о сервере</param>
		public virtual async Task AddConnection(ConnectionHolder holder)
        {
            // A null holder or an empty key is ignored. A holder whose key is already present
            // replaces the earlier one, so each server name appears at most once.
            if(holder != null && !string.IsNullOrEmpty(holder.Key))
                Connections[holder.Key] = holder;
            // The dictionary is updated synchronously before this await, so the change is already
            // visible when the caller gets the task.
            await Task.Yield();
        }
		/// <summary>
		/// Удалить сервер
		/// </summary>
		/// <param name="key">Имя сервера</param>
        public virtual async Task RemoveConnection(string key)
        {
            // An empty key is ignored, and removing an absent key does nothing.
            if(!string.IsNullOrEmpty(key))
                Connections.Remove(key);
            await Task.Yield();
        }

		/// <summary>
		/// Запросить сервер
		/// </summary>
		/// <param name="key">имя сервера</param>
		/// <returns></returns>
		public virtual ConnectionHolder GetConnection(string key)
        {
            ConnectionHolder holder;
            // TryGetValue leaves holder null when the key is absent, so callers get null rather
            // than an exception.
            Connections.TryGetValue(key, out holder);
            return holder;
        }
		/// <summary>
		/// Очистить коллекцию серверов
		/// </summary>
		public virtual void ClearConnection()
        {
            Connections.Clear();
        }

        /// <summary>
        /// Запрос на страницу
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="qt"></param>
        /// <param name="filter"></param>
        /// <param name="toCsv"></param>
        /// <returns></returns>
        private async Task<DataTable> queryPage(ConnectionHolder holder, QueryType qt, ROOT filter, bool toCsv = false, bool isNotAlarm = false)
        {
            try
            {
                // The holder's REST address and port travel with the work object because
                // processResult uses them to build image URLs.
                var wrk = new QueryWork(holder.Key, holder.Connection, filter, ContactFilter, qt, holder.RestIp, holder.RestPort, isNotAlarm);
                var result = await wrk.CreateStoredProcedure().AsyncExecute();
                // CSV export returns the raw first table, which has no tags column and no
                // downloaded images.
                if(toCsv)
                    return  result.Tables[0];
                else
                    return await processResult(result.Tables[0], wrk);
            }
            catch (DBConnectionMngr.DBConnException e)
            {
                // Only connection exceptions are recorded here, under the server key, and the
                // method then returns null. merge skips that null, so one failed server does not
                // empty the whole result.
                ErrorFill(e, holder.Key);
            }
            return null;
        }

        /// <summary>
        /// Вставка действия пользователя
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="qt"></param>
        /// <param name="filter"></param>
        /// <param name="action"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        private async Task insertAction(ConnectionHolder holder, QueryType qt, ROOT filter, string action, string userName)
        {
            try
            {
                var wrk = new QueryWork(holder.Key, holder.Connection, filter, ContactFilter, qt, holder.RestIp, holder.RestPort, false);
                // Connection failures while writing the log are swallowed, so one unreachable
                // server does not fault the WhenAll in InsertLog.
                await wrk.InsertLog(action, userName).AsyncExecute();
            }
            catch (DBConnectionMngr.DBConnException)
            {
                
            }
        }
        /// <summary>
        /// Слияние результатов
        /// </summary>
        /// <param name="tables"></param>
        private void merge(DataTable[] tables)
        {
            // For contacts, rows from all servers are grouped by plate text and their counts are
            // added up. Frame id and URLs come from the first row in each group. For example,
            // "A123" with count 3 on one server and 2 on another becomes one row with count 5, and
            // its frame comes from the table that came first in the array.
            if (QueryType == QueryType.CONTACTS)
            {
                var rs = tables.Where(o => o != null)
                    .SelectMany(table => EntitySerializer.ToContactRows(table))
                    .GroupBy(o => o.numbers_text).Select(g => new ContactRow
                    {
                        numbers_text = g.First().numbers_text,
                        count = g.Sum(o => o.count),
                        frame_id = g.First().frame_id,
                        frame_url = g.First().frame_url,
                        plate_url = g.First().plate_url
                    }).OrderByDescending(z=>z.count).ToArray();

                // The MinCount cut is applied after summing, so a plate that is below the
                // threshold on each server can still pass overall. ContactFilter must be non-null
                // on this path.
                ResultTable = EntitySerializer.ToDatatable(rs.Where(o => o.count >= ContactFilter.MinCount));                
            }
            else
            {
                // Plain results are appended; a null table from a failed server is skipped.
                foreach (var table in tables.Where(t => t != null))
                {
                    // MissingSchemaAction.Add adds any column a server returns that ResultTable
                    // does not have yet, so differing schemas still merge.
                    ResultTable.Merge(table, true, MissingSchemaAction.Add);
                }
            }
        }

        /// <summary>
        /// Downloads each URL with at most 20 requests in flight and returns the bytes keyed by
        /// URL. An empty array gives an empty dictionary.
        /// </summary>
        public async Task<ConcurrentDictionary<string,byte[]>> LoadImages(string[] urls)
        {
            var images = new ConcurrentDictionary<string, byte[]>();
            var semaphore = new SemaphoreSlim(20);
            // ToArray starts every lambda at once, and each one waits on the semaphore before its
            // request.
            var tasks = urls.Select(async url =>
            {
                await semaphore.WaitAsync();
                try
                {
                    return await ImageFromWeb.RequestTaskAsync(url);
                }
                finally
                {
                    // Releasing in finally frees the slot even when a request throws, so the
                    // remaining downloads can still proceed.
                    semaphore.Release();
                }
            }).ToArray();
            
            try
            {
                // The exception from WhenAll is caught here, and results are read afterwards from
                // each task.
                await Task.WhenAll(tasks);
            }
            catch
            {
            }
            // tasks was built from urls in the same order, so tasks[i] belongs to urls[i].
            for (var i = 0; i < tasks.Count(); i++)
            {
                images[urls[i]] = tasks[i].Result;
            }
            return images;
        }
        /// <summary>
        /// Works on a copy of the server's table and adds a tags column holding the server name.
        /// ElementResultQuery later reads that column to route id filters back to the right server.
        /// </summary>
        private async Task<DataTable> processResult(DataTable sourceTable, QueryWork wrk)
        {
            var table = sourceTable.Copy();
            table.Columns.Add("tags");
            foreach (DataRow row in table.Rows)
            {                
                row["tags"] = wrk.ServerName;
            }

            if (wrk.QueryType == QueryType.CONTACTS)
            {              
                table.Columns.Add("frame_url");
                table.Columns.Add("plate_url");


                foreach (DataRow row in table.Rows)
                {
                    row["tags"] = wrk.ServerName;
                    // Both the frame URL and the plate URL use frame_id as the image id.
                    row["frame_url"] = String.Format("http://{0}:{1}/lprserver/GetImage/Frames/{2}", wrk.RestIp, wrk.RestPort, row["frame_id"].ToString());
                    row["plate_url"] = String.Format("http://{0}:{1}/lprserver/GetImage/Plate_numbers/{2}", wrk.RestIp, wrk.RestPort, row["frame_id"].ToString());
                }
                // AcceptChanges leaves every row Unchanged before the table is returned for
                // merging.
                table.AcceptChanges();
                return table;
            }
            string frameField = string.Empty;
            // When both columns exist, frames.frame is filled and frames.preview_frame is left as
            // it is.
            if (table.Columns.Contains("frames.frame"))
            {
                frameField = "frames.frame";
              
            }
            else if (table.Columns.Contains("frames.preview_frame"))
            {
                frameField = "frames.preview_frame";
            }

            string platePlaceFied = table.Columns.Contains("plate_numbers.plate_image") ? "plate_numbers.plate_image" : string.Empty;
            string plateSecondaryPlaceFied = table.Columns.Contains("framessecondary.frame") ? "framessecondary.frame" : string.Empty;

            var urlImages = new HashSet<string>();
            // The first pass collects URLs only for empty image cells. The HashSet removes
            // duplicates, so an image shared by several rows is downloaded once.
            foreach (DataRow row in table.Rows)
            {
                if (!String.IsNullOrEmpty(frameField))
                {
                    if (row[frameField] == System.DBNull.Value)
                    {
                        // All three image kinds are requested by plate_numbers.id, so this path
                        // needs that column whenever any image column is present.
                        var url = String.Format("http://{0}:{1}/lprserver/GetImage/Frames/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                        urlImages.Add(url);
                    }
                }
                if (!String.IsNullOrEmpty(platePlaceFied))
                {
                    if (row[platePlaceFied] == System.DBNull.Value)
                    {
                        var url = String.Format("http://{0}:{1}/lprserver/GetImage/Plate_numbers/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                        urlImages.Add(url);
                    }
                }

                if (!String.IsNullOrEmpty(plateSecondaryPlaceFied))
                {
                    if (row[plateSecondaryPlaceFied] == System.DBNull.Value)
                    {
                        var url = String.Format("http://{0}:{1}/lprserver/GetImage/FrameSecondary/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                        urlImages.Add(url);
                    }
                }

            }

            var images = await LoadImages(urlImages.ToArray());
            // The second pass builds each URL string the same way as the first pass, so it matches
            // a dictionary key exactly; LoadImages writes an entry for every URL it was given.
            foreach (DataRow row in table.Rows)
            {               
                if (!String.IsNullOrEmpty(frameField) && row[frameField] == System.DBNull.Value)
                {
                    
                    var url = String.Format("http://{0}:{1}/lprserver/GetImage/Frames/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                    
                    row[frameField] = images[url];                    
                }
                if (!String.IsNullOrEmpty(platePlaceFied) && row[platePlaceFied] == System.DBNull.Value)
                {
                   
                    var url = String.Format("http://{0}:{1}/lprserver/GetImage/Plate_numbers/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                    row[platePlaceFied] = images[url];
                }

                if (!String.IsNullOrEmpty(plateSecondaryPlaceFied) && row[plateSecondaryPlaceFied] == System.DBNull.Value)
                {
                    
                    var url = String.Format("http://{0}:{1}/lprserver/GetImage/FrameSecondary/{2}", wrk.RestIp, wrk.RestPort, row["plate_numbers.id"].ToString());
                    row[plateSecondaryPlaceFied] = images[url];
                }
            }

            table.AcceptChanges();
            return table;
        }
		/// <summary>
		/// Выполнить запрос
		/// </summary>
		/// <param name="toCsv">Вывести результат в файл</param>
		/// <param name="isDesc">Сортировка результата</param>
		/// <returns></returns>
		public virtual async Task<ResultQueryData> Query(bool toCsv = false, bool isDesc = false, bool isNotAlarm = false)
        {
            // Clearing first means errors and rows from an earlier run do not carry over.
            ClearResult();
            try
            {
                // One queryPage per connection runs in parallel, and the result array follows the
                // enumeration order of Connections.Values. With no connections, the array is empty
                // and the result has no rows.
                var result = await Task.WhenAll(Connections.Values.Select(o => queryPage(o, QueryType, CreateQueryFilter(o, Configure), toCsv, isNotAlarm)).ToArray());

                await Task.Run(() => merge(result));
            }
            catch(Exception e)
            {
                // Any exception not handled inside queryPage is recorded with a null source.
                ErrorFill(e, null);
            }
            // Conversion and sorting run even after an error, on whatever rows were merged.
            TableRowConvertor.ToLocalTime(ResultTable);
            // SortResult may replace the table, so it is passed by ref to keep ResultTable
            // pointing at the sorted copy.
            SortResult(ref ResultTable, isDesc);
            return new ResultQueryData{Result = ResultTable, Error = ErrorTable, QueryType = QueryType};

        }
        /// <summary>
        /// Сортировка
        /// </summary>
        /// <param name="table"></param>
        /// <param name="isDesc"></param>
        public static void SortResult(ref DataTable table, bool isDesc)
        {
            // A table without frames.time is left unchanged. Otherwise it is replaced by a sorted
            // copy; for example, isDesc true sorts by "frames.time DESC".
            if (table.Columns.Contains("frames.time"))
            {
                var dw = new DataView(table);
                dw.Sort = String.Format("{0} {1}", "frames.time", isDesc ? "DESC" : "ASC");
                table = dw.ToTable();
            }
        }
		/// <summary>
		/// Регистрация действия пользователя
		/// </summary>
		/// <param name="action"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		public virtual async Task InsertLog(string action, string userName)
        {
            // Writes the log entry on every registered server in parallel.
            await Task.WhenAll(Connections.Values.Select(o => insertAction(o, QueryType, CreateQueryFilter(o, Configure), action, userName)).ToArray());
        }

        /// <summary>
        /// Builds key/value rows for Message, Source and SQL, then one row for each entry in
        /// ex.Data. ErrorFill passes the server key as the SQL value.
        /// </summary>
        protected DataTable ErrorInfoDataSet(Exception ex, string sql)
        {
            var dt = new DataTable();
            dt.Columns.Add("Key");
            dt.Columns.Add("Value");
            dt.Rows.Add(new object[] { "Message", ex.Message });
            dt.Rows.Add(new object[] { "Source", ex.Source });
            dt.Rows.Add(new object[] { "SQL", sql });
            foreach (DictionaryEntry info in ex.Data)
                dt.Rows.Add(new object[] { info.Key, info.Value });
            dt.AcceptChanges();
            return dt;
        }
        
        /// <summary>
        /// Заполнить таблицу ошибок
        /// </summary>
        /// <param name="ex">Исключение</param>
        /// <param name="source">Источник ошибки</param>
        protected virtual void ErrorFill(Exception ex, string source)
        {
            var dt = ErrorInfoDataSet(ex, source);
            // Merging appends the new rows, so failures from several servers pile up in one table
            // until ClearResult.
            ErrorTable.Merge(dt, true, MissingSchemaAction.Add);
        }
		/// <summary>
		/// Очистить таблиц ошибок и результата
		/// </summary>
		protected virtual void ClearResult()
        {
            // Clear removes the rows but keeps the columns.
            ResultTable.Clear();
            ErrorTable.Clear();
        }

        /// <summary>
        /// Создать запрос
        /// </summary>
        /// <param name="holder">Сервер</param>
        /// <param name="configure">Текущая конфигурация</param>
        /// <returns></returns>
        protected abstract ROOT CreateQueryFilter(ConnectionHolder holder, ROOT configure);
    }
}
