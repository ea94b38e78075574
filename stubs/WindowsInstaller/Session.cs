// Stand-in for Windows Installer's managed custom-action API (Microsoft.Deployment.WindowsInstaller),
// which these machines lack: what IntellectDatabaseCA calls. A Session holds the installer's
// properties, the CustomActionData of a deferred action and a Database of in-memory tables; a View
// runs the two statement forms the actions use on them:
//   INSERT INTO `Table` (`A`, `B`, ...) VALUES (?, ?, ...) [TEMPORARY]
//   SELECT `A`, ... FROM `Table` [WHERE `B` = ?]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult
    {
        Success,
        UserExit,
        Failure,
        Suspend,
        NotExecuted,
        SkipRemainingActions
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }

    public class Session
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public Session()
        {
            Database = new Database();
            CustomActionData = new CustomActionData();
        }

        /// <summary>
        /// An unset property reads as an empty string, as the installer's do.
        /// </summary>
        public string this[string property]
        {
            get { string value; return _properties.TryGetValue(property, out value) ? value : string.Empty; }
            set { _properties[property] = value ?? string.Empty; }
        }

        public IEnumerable<KeyValuePair<string, string>> Properties { get { return _properties; } }
        public Database Database { get; private set; }
        public CustomActionData CustomActionData { get; private set; }
        public List<string> LogLines { get; } = new List<string>();

        /// <summary>
        /// This only keeps the line and writes it to the console, where the real Session.Log hands
        /// the message to the installer's log.
        /// </summary>
        public void Log(string message)
        {
            LogLines.Add(message);
            Console.WriteLine("[msi] " + message);
        }
    }

    public class CustomActionData : Dictionary<string, string>
    {
    }

    /// <summary>
    /// Tables of rows, each row its column values by name.
    /// </summary>
    public class Database
    {
        public Dictionary<string, List<Dictionary<string, object>>> Tables { get; } = new Dictionary<string, List<Dictionary<string, object>>>();

        /// <summary>
        /// This stub ignores the arguments, unlike the real OpenView, which formats them into the
        /// query. An unsupported query fails only when the view is executed, not here.
        /// </summary>
        public View OpenView(string sql, params object[] arguments)
        {
            return new View(this, sql);
        }

        internal List<Dictionary<string, object>> Table(string name)
        {
            List<Dictionary<string, object>> rows;
            if (!Tables.TryGetValue(name, out rows))
                Tables[name] = rows = new List<Dictionary<string, object>>();
            return rows;
        }
    }

    public class View : IDisposable
    {
        private static readonly Regex Insert = new Regex(@"^\s*INSERT\s+INTO\s+`(\w+)`\s*\(([^)]*)\)\s*VALUES\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex Select = new Regex(@"^\s*SELECT\s+(.+?)\s+FROM\s+`(\w+)`(?:\s+WHERE\s+`(\w+)`\s*=\s*\?)?\s*$", RegexOptions.IgnoreCase);

        private readonly Database _database;
        private readonly string _sql;
        private Queue<Record> _results = new Queue<Record>();

        internal View(Database database, string sql)
        {
            _database = database;
            _sql = sql;
        }

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// Any statement outside the two forms throws InstallerException. A trailing TEMPORARY is
        /// ignored. The WHERE test compares both values as strings.
        /// </summary>
        public void Execute(Record arguments)
        {
            var insert = Insert.Match(_sql);
            if (insert.Success)
            {
                var columns = names(insert.Groups[2].Value);
                var row = new Dictionary<string, object>();
                for (int i = 0; i < columns.Length; i++)
                    row[columns[i]] = arguments[i + 1];
                _database.Table(insert.Groups[1].Value).Add(row);
                return;
            }
            var select = Select.Match(_sql);
            if (!select.Success)
                throw new InstallerException("Unsupported query: " + _sql);
            var wanted = names(select.Groups[1].Value);
            var rows = _database.Table(select.Groups[2].Value).AsEnumerable();
            if (select.Groups[3].Success)
                rows = rows.Where(r => Equals(Convert.ToString(r[select.Groups[3].Value]), Convert.ToString(arguments[1])));
            _results = new Queue<Record>(rows.Select(r => new Record(wanted, wanted.Select(c => r[c]).ToArray())));
        }

        /// <summary>
        /// The next row of a SELECT; null after the last.
        /// </summary>
        public Record Fetch()
        {
            return _results.Count > 0 ? _results.Dequeue() : null;
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }

        private static string[] names(string list)
        {
            return list.Split(',').Select(n => n.Trim().Trim('`')).ToArray();
        }
    }

    /// <summary>
    /// The fields of a row or of a statement's arguments, numbered from 1.
    /// </summary>
    public class Record : IDisposable
    {
        private readonly string[] _names;
        private readonly object[] _values;

        public Record(params object[] values)
        {
            _values = values;
            _names = new string[values.Length];
        }

        internal Record(string[] names, object[] values)
        {
            _names = names;
            _values = values;
        }

        public object this[int field]
        {
            get { return _values[field - 1]; }
            set { _values[field - 1] = value; }
        }

        public int FieldCount { get { return _values.Length; } }

        public Stream GetStream(string field)
        {
            return GetStream(Array.IndexOf(_names, field) + 1);
        }

        public Stream GetStream(int field)
        {
            var value = _values[field - 1];
            return value as Stream ?? new MemoryStream((byte[])value);
        }

        public void Dispose()
        {
        }
    }

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }
}
