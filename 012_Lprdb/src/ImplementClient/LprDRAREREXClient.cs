/*
 * Receives LPR commands, sends each to a setup or plate-detection handler based on the interfaces
 * it implements, and turns search results into messages raised through SendMsgToCore. OnSetup
 * stores the setup and, in extended mode, loads alarm rules from an XML file. It then rebuilds a
 * QueryNumber and a QueueWorker under _queryObject and raises OnSetupChange so the query object
 * rebuilds its connection. Detected plates are pushed to the worker, and QueryNumber's result
 * event is wired back to OnSearchResult, which chooses error, plain/XML or extended-mode output.
 * Until setup has run, detections are dropped because no worker exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Clients.Implementation;
using DRAREREX.Misc;
using Lprdb;
using Lprdb.Args;
using Lprdb.InterfaceClient;
using DRAREREX.Logger;
using DRAREREX.Serialization;
using Lprdb.ImplementClient;

namespace Lprdb.ImplementClient
{
    internal class LprDRAREREXClient : DRAREREXClient, ILprClient, IController
    {
        /// <summary>
        /// Typed delegate so the handler can be stored in _registerDelegate and called through
        /// DynamicInvoke.
        /// </summary>
        private delegate void _onSetup(ISetupLprCommand cmd);
        private delegate void _onDetectNumber(INumberDetectedLprCommand cmd);

        /// <summary>
        /// Maps a command interface to its handler; Translate checks every interface of an incoming
        /// command against these keys.
        /// </summary>
        private Dictionary<Type, Delegate> _registerDelegate = new Dictionary<Type, Delegate>();

        /// <summary>
        /// Replaced on each OnSetup; its Field, IsExtendedMode and InternalDatabase values steer
        /// how results are reported.
        /// </summary>
        private  ISetupLprCommand _setup;

        private readonly object _setupObject = new object();

        /// <summary>
        /// Stays null when no settings file exists or when deserialization returns null.
        /// </summary>
        private LPRDB_Rules _lprDbRules;

        private IQueryNumber _queryNumber;
        /// <summary>
        /// Guards the swap of _queryNumber and _numberSearch in OnSetup and the QueryNumber getter,
        /// so a reader never sees a half-rebuilt pair.
        /// </summary>
        private readonly object _queryObject = new object();

        private IQueueWorker _numberSearch;

        public string IntellectID { get; set; } 

        public event ContainingEventHandler<Msg> SendMsgToCore;

        /// <summary>
        /// The chained constructor registers the handlers first, so Translate can route the setup
        /// and start the worker immediately.
        /// </summary>
        public LprDRAREREXClient(string type, string id, string name, ISetupLprCommand setup)
            : this(type, id, name)
        {
            Translate(setup);
        }

        public LprDRAREREXClient(string type, string id, string name)
            :base(type, id, name)
        {
            // Both handlers must be registered here, or Translate throws NotSupportedException for
            // those commands.
            _registerDelegate.Add(typeof(ISetupLprCommand), new _onSetup(OnSetup));
            _registerDelegate.Add(typeof(INumberDetectedLprCommand), new _onDetectNumber(OnNumberDetected));
        }

        /// <summary>
        /// A command implementing both registered interfaces runs both handlers, in the order
        /// GetInterfaces returns them. Any failure, including an unregistered command type, becomes
        /// an ERROR message; the plate is attached only when the command is a detection.
        /// </summary>
        public void Translate(ILprCommand cmd)
        {
            try
            {
                bool registred = false;
                foreach (var intf in cmd.GetType().GetInterfaces())
                {
                    if (_registerDelegate.ContainsKey(intf))
                    {
                        if (_registerDelegate[intf] != null)
                            _registerDelegate[intf].DynamicInvoke(new[] { cmd });
                        registred = true;
                    }
                }

                if (!registred)
                    throw new NotSupportedException();
            }
            catch (Exception e)
            {
                sendErrorMessage(new SearchResult() { Number = cmd as INumberDetectedLprCommand, Error = e });
            }
        }

        /// <summary>
        /// Each keep-alive tick sends a STATUS message tagged "LPRDB" with this client's Id.
        /// </summary>
        public override void OnKeepAliveTimer(object o)
        {
            CSU.Call(this, SendMsgToCore, new Msg("LPRDB", Id, "STATUS"));
        }
		
		/// <summary>
		/// Each call replaces the running query and worker. A thrown exception stops both before
		/// being rethrown, so the client is left without a worker.
		/// </summary>
		public virtual void OnSetup(ISetupLprCommand cmd)
		{
		    try
		    {
                _setup = cmd;

                if (_setup.IsExtendedMode)
                {
                    var founded = false;

                    var filePath = string.Empty;
                    // Tries each candidate name formatted with Id under the modules path; the
                    // first existing file wins and the rest are skipped.
                    foreach (var settingsFileName in LprDbExtendedSettingsConst.TryFileNames)
                    {
                        filePath = System.IO.Path.Combine(DRAREREX.AppSetting.IntellectSetting.Get().ModulesPath, string.Format(settingsFileName, Id));

                        founded = System.IO.File.Exists(filePath);
                        if (founded)
                            break;

                        Logger.Instance.WriteLine(string.Format("Settings not found: {0}", filePath));
                    }

                    if (founded)
                    {
                        Logger.Instance.WriteLine(string.Format("Trying to load settings: {0}", filePath));
                        _lprDbRules = (new XmlFileSerializer<LPRDB_Rules>(filePath)).Deserialize();
                        if (_lprDbRules == null)
                            Logger.Instance.WriteLine(string.Format("Can't load settings: {0}", filePath));
                        else
                            Logger.Instance.WriteLine(string.Format("Settings loaded: {0}", filePath));
                    }

                    // Extended mode stays on only if a file was found; a found file that
                    // deserializes to null still leaves it on, with _lprDbRules null.
                    _setup.IsExtendedMode = founded;
                }

		        lock(_queryObject)
		        {
		            // The old query and worker must be disposed before their replacements are
		            // created, or two workers would run on old and new setups.
		            stop();
					_queryNumber = new QueryNumber(this) { InternalDatabase = _setup.InternalDatabase };
		            _numberSearch = new QueueWorker(_queryNumber);
		            _numberSearch.Run();
		            // Raised after QueryNumber is constructed, because its constructor subscribes
		            // to OnSetupChange; this event creates its connection from the new setup.
		            CSU.Call(this, OnSetupChange);
		        }

		        var period = 0;
                // A value that fails to parse or parses to 0 falls back to 2; for example "abc"
                // yields 0 and so 2. Other non-zero values are used as they are.
                int.TryParse(DRAREREXRegInfo.GetValue("LPRDB", "StatusPeriod", "2"), out period);
		        SetPeriod(period != 0 ? period : 2); // период таймера отправки Keep-alive);
		        KeepAliveEnabled = true;
		    }
		    catch (Exception exc)
		    {
		        stop();
				throw exc;
		    }
		}

		/// <summary>
		/// Nulls each field after disposing it, so repeated calls do nothing and OnNumberDetected
		/// ignores new plates afterwards.
		/// </summary>
		private void stop()
        {
            if (_queryNumber != null)
            {
                _queryNumber.Dispose();
                _queryNumber = null;
            }
            if (_numberSearch != null)
            {
                _numberSearch.Dispose();
                _numberSearch = null;
            }
        }

        /// <summary>
        /// Each forbidden character becomes "&amp;0x" plus its code in two lowercase hex digits
        /// plus ";"; for example a character with code 0x7C becomes "&amp;0x7c;".
        /// </summary>
        private void setParamReplace(Msg msg, string name, string value)
        {
            foreach (var ch in Msg.FORBIDDEN_CHARACTERS)
            {
                var key = "&0x" + Convert.ToByte(ch).ToString("x2") + ";";
                value = value.Replace(Char.ToString(ch), key);
            }
            msg.SetParam(name, value);
        }


        #region Массив элементов, т.е. отдал на экран массив найденных элементов

        /// <summary>
        /// Logs the SQL and exception to both the logger and Trace, then sends an ERROR message.
        /// description holds the inner exception's message if there is one, else the stack trace. A
        /// null result sends nothing.
        /// </summary>
        private void sendErrorMessage(SearchResult result)
        {
            if (result != null)
            {
                var sqlMsg = string.Format("Error source sql: {0}", !string.IsNullOrEmpty(result.SQL) ? result.SQL : "none sql");
                Logger.Instance.WriteLine(sqlMsg);
                System.Diagnostics.Trace.WriteLine(sqlMsg);
                var ex = result.Error;

                if (ex != null)
                {
                    Logger.Instance.WriteLine(ex.Message);
                    Logger.Instance.WriteLine(ex.StackTrace);
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                }

                Msg msg = createCoreMessage(result);
                msg.Action = "ERROR";
                setParamReplace(msg, "param0", (ex == null) ? string.Empty : ex.Message);
                setParamReplace(msg, "message", (ex == null) ? string.Empty : ex.Message);
                setParamReplace(msg, "source", (ex == null) ? string.Empty : ex.Source);
                if (ex != null)
                    setParamReplace(msg, "description", (ex.InnerException == null) ? ex.StackTrace : ex.InnerException.Message);
                setParamReplace(msg, "sql", !string.IsNullOrEmpty(result.SQL) ? result.SQL : "");
                CSU.Call(this, SendMsgToCore, msg);
            }
        }

        /// <summary>
        /// Builds the fields shared by every outgoing message: type, id, name, time and plate.
        /// Detection parameters are copied only under keys not already set, so they cannot
        /// overwrite lprdb_name, datetime, plate or the other fixed fields.
        /// </summary>
        private Msg createCoreMessage(SearchResult result)
        {
            Msg msg = new Msg(Type, Id, string.Empty);
            setParamReplace(msg, "lprdb_name", Name);
            if (result != null)
            {
                msg.SetParam("datetime", result.Time);
                if (result.Number != null)
                {
                    // The plate goes out twice: base64 as unicode_plate and escaped as plate.
                    msg.SetParamToBase64("unicode_plate", result.Number.Plate);
                    setParamReplace(msg, "plate", result.Number.Plate);
                    msg.SetParam("start_search_time", result.Number.Time);
                    foreach (var pair in result.Number.Parameters)
                    {
                        if (!msg.ContainsParam(pair.Key))
                            setParamReplace(msg, pair.Key, pair.Value);
                    }
                    if (msg.ContainsParam("cam_id"))
                        msg.SetParam("param1", msg.GetParam("cam_id"));
                }
                // finish_date is read only from the first row of an internal-database result. A
                // missing column or a non-DateTime value is swallowed, so the message still goes
                // out without it.
                try
                {
                    if (result.InternalDatabase && result.Result != null && result.Result.Rows.Count > 0)
                    {
                        var finishDT = (DateTime)result.Result.Rows[0]["finish_date"];
                        msg.SetParam("finish_date", finishDT.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                    }
                }
                catch (Exception)
                {
                    
                }
            }
            return msg;
        }
	
	    /// <summary>
	    /// Sends one SEARCH_RESULT message per row. For 2 rows and 3 columns, two messages go out,
	    /// each with column.0 to column.2 (name, .value, .caption) and current_record set to 0 and
	    /// then 1. An empty table sends none.
	    /// </summary>
	    private void sendResult(SearchResult result)
        {
            if (result != null && result.Result != null && result.Number != null)
            {
                DataTable dt = result.Result;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Msg msg = createCoreMessage(result);
                    msg.Action = "SEARCH_RESULT";
                    msg.SetParam("record_count", dt.Rows.Count);
                    msg.SetParam("column_count", Convert.ToString(dt.Columns.Count));
                    DataRow row = dt.Rows[i];
                    for (var j = 0; j < dt.Columns.Count; j++)
                    {
                        var prefix = String.Format("column.{0}", j);
                        DataColumn column = dt.Columns[j];
                        msg.SetParam(prefix, column.ColumnName);
                        msg.SetParam(String.Format("{0}.value", prefix), Convert.ToString(row[column]));
                        msg.SetParam(String.Format("{0}.caption", prefix), Convert.ToString(column.Caption));

                        // param0 carries the value of the column named by the setup's plate field.
                        if (column.ColumnName == _setup.Field)
                            msg.SetParam("param0", Convert.ToString(row[column]));
                    }
                    msg.SetParam("current_record", Convert.ToString(i));
                    CSU.Call(this, SendMsgToCore, msg);
                }
            }
        }

        /// <summary>
        /// Sends the whole table as base64-encoded DataSet XML, or NOT_FOUND when there are no rows
        /// or no table.
        /// </summary>
        private void sendXmlResult(SearchResult result)
        {
            if (result != null)
            {
                Msg msg = createCoreMessage(result);

                if (result.Result != null && result.Result.Rows.Count > 0)
                {
                    using(DataSet set = new DataSet())
                    {
                        set.Tables.Add(result.Result);
                        msg.SetParam("xml_result", StringEncoder.EncodeBase64(XmlStringSerializer<DataSet>.ToXML(set)));
                        msg.Action = "SEARCH_RESULT_XML";
                    }
                }
                else
                    msg.Action = "NOT_FOUND";

                CSU.Call(this, SendMsgToCore, msg);
            }
        }
		
		/// <summary>
		/// In normal mode every result produces both the per-row messages and the XML summary, in
		/// that order. Exceptions raised while reporting are sent as an ERROR without plate data.
		/// </summary>
		public void OnSearchResult(object sender, ContainingEventArgs<SearchResult> args)
        {
            try
            {
                if (args.Data.IsError)
                    sendErrorMessage(args.Data);
                else if (!_setup.IsExtendedMode)
                {
                    sendResult(args.Data);
                    sendXmlResult(args.Data);
                }
                else
                {
                    sendExtendedModeResult(args.Data);
                }
            }
            catch (Exception e)
            {
                sendErrorMessage(new SearchResult() {
                    Error = e
                });
            }
        }

        /// <summary>
        /// Row contents are never sent in extended mode. The action defaults to NOT_FOUND and
        /// becomes SEARCH_RESULT_XML only when a rule matches.
        /// </summary>
        private void sendExtendedModeResult(SearchResult result)
        {
            Msg msg = createCoreMessage(result);
            msg.Action = "NOT_FOUND";

            #region Анализ и заполнение полей Алармов

            // && binds tighter than ||, so this runs when Result is null, or when it is empty and
            // rules are loaded.
            if (result.Result == null || result.Result != null && result.Result.Rows.Count == 0 && _lprDbRules != null)
            {
                // Формирование условных переменных

                DateTime now = DateTime.Now;
                TimeSpan ts = now.TimeOfDay;
                var dayKey = LprDbExtendedSettingsConst.DayOfWeekValue[now.DayOfWeek];

                // Uses the last digit in the plate: for "A123BC", reading backwards gives C, B, 3,
                // so the key is "3". With no digit FirstOrDefault returns '\0' and no rule is
                // checked.
                var lastDigit = result.Number.Plate.Reverse().FirstOrDefault(Char.IsDigit);
                if (lastDigit != 0)
                {
                    var numberKey = lastDigit.ToString() ?? "";
                    // Both window ends are inclusive; with From "08:00" and To "18:00", a time of
                    // day of 12:30 matches.
                    Func<LPRDB_RulesDayOfWeekAlarmTime, bool> timeChecker =
                        time => ts >= TimeSpan.Parse(time.From) && ts <= TimeSpan.Parse(time.To);
                    Func<LPRDB_RulesDayOfWeekAlarm, bool> numberChecker =
                        alarm => (alarm.Match == numberKey) && (alarm.Time != null) && alarm.Time.Any(timeChecker);
                    Func<LPRDB_RulesDayOfWeek, bool> dayChecker = day =>
                        (day != null) && (day.Value == dayKey) && (day.Alarm != null) && day.Alarm.Any(numberChecker);

                    // One matching day entry is enough to raise the alarm.
                    if (_lprDbRules.DayOfWeek.Where(dayChecker).Count() > 0)
                        msg.Action = "SEARCH_RESULT_XML";
                }
            }

            #endregion

            CSU.Call(this, SendMsgToCore, msg);
        }
		#endregion
		
        /// <summary>
        /// Detections arriving before setup or after stop are silently dropped.
        /// </summary>
        public virtual void OnNumberDetected(INumberDetectedLprCommand cmd)
        {
            if (_numberSearch != null)
                _numberSearch.Push(cmd);
        }

        #region Встречный интерфейс - поиск номера в базе данных

        /// <summary>
        /// Raised inside OnSetup after the new query object exists; QueryNumber reacts by building
        /// a new connection.
        /// </summary>
        public event EventHandler OnSetupChange;
        public event EventHandler OnDestroy;

        public ISetupLprCommand Setup
        {
            get
            {
                lock (_setupObject)
                    return _setup;
            }
        }

        /// <summary>
        /// Taken under _queryObject, so it waits for a rebuild in OnSetup to finish.
        /// </summary>
        public IQueryNumber QueryNumber
        {
            get
            {
                lock (_queryObject)
                    return _queryNumber;
            }
        } 
        #endregion

		#region элемент IDisposable
		public override void Dispose()
        {
            // Stops the worker before raising OnDestroy and before base disposal.
            stop();

            CSU.Call(this, OnDestroy);
		    base.Dispose();
		}
		#endregion
    }
}
