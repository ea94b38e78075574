/*
 * Runs a plate lookup against the configured database, OLE DB for Jet 4.0 connection strings and
 * SQL Server otherwise, and raises OnSearchResult with the rows or the error. Setting Ctrl wires
 * it to the controller: setup changes rebuild the connection, destroy closes it, and results go to
 * the controller's OnSearchResult. The connection is opened lazily in Execute, and the SQL builder
 * is recreated only when a closed connection is opened. All connection and builder access is
 * serialized on _lockConnection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using DRAREREX.Misc;
using Lprdb.Args;
using Lprdb.InterfaceClient;

namespace Lprdb.ImplementClient
{
    internal class QueryNumber : DbDataAdapter, IQueryNumber
    {
        private DbConnection _connection;
        private ISqlBuilder _builder;
        private IController _ctrl;

        private readonly object _lockConnection = new object();

        public bool InternalDatabase { get; set; }

        public IController Ctrl
        {
            get { return _ctrl; }
            // Detaches from the previous controller before attaching, so replacing it never
            // doubles handlers; null simply detaches.
            set
            {
                if (_ctrl != null)
                {
                    _ctrl.OnSetupChange -= ctrl_OnSetupChange;
                    _ctrl.OnDestroy -= ctrl_OnDestroy;
                    OnSearchResult -= _ctrl.OnSearchResult;
                }
                _ctrl = value;
                if (_ctrl != null)
                {
                    _ctrl.OnSetupChange += ctrl_OnSetupChange;
                    _ctrl.OnDestroy += ctrl_OnDestroy;
                    OnSearchResult += _ctrl.OnSearchResult;
                }
            }
        }

        public QueryNumber()
            :this(null)
        {
        }

        public QueryNumber(IController ctrl)
        {
            Ctrl = ctrl;
        }

        /// <summary>
        /// Clears both fields, so later Execute calls fail in openConnection and report that
        /// through the result until a setup change makes a new connection.
        /// </summary>
        void ctrl_OnDestroy(object sender, EventArgs e)
        {
            lock (_lockConnection)
            {
                if (_connection != null)
                    _connection.Close();
                _connection = null;
                _builder = null;
            }
        }

        void ctrl_OnSetupChange(object sender, EventArgs e)
        {
            activateConnection();
        }

        /// <summary>
        /// Clearing the builder forces openConnection to rebuild it from the new setup. The new
        /// connection is created closed, and its provider is chosen by the same Jet test Execute
        /// uses.
        /// </summary>
        private void activateConnection()
        {
            lock (_lockConnection)
            {
                _builder = null;
                if (_connection != null)
                    _connection.Close();
                if (SqlBilderCreator.IsJet40(_ctrl.Setup.ConnectionString))
                {
                    _connection = new OleDbConnection(_ctrl.Setup.ConnectionString);
                    return;
                }
                _connection = new SqlConnection(_ctrl.Setup.ConnectionString);
            }
        }

        private void openConnection()
        {
            
            lock (_lockConnection)
            {
                if (_connection == null)
                    throw new ArgumentNullException("_connection");

                // Only a Closed connection is opened; any other state is left as it is.
                switch (_connection.State)
                {
                    case ConnectionState.Closed:
                        _connection.Open();
                        // Создавать заново билдер надо только тогда, когда создается новый коннекшн, тогда есть дополнительная независимость создания
                        // билдера от коннешена
                        createSqlBuilder();
                        break;
                    case ConnectionState.Open:
                        break;
                }
            }
        }

        /// <summary>
        /// Copies every query setting from the current setup, so changes take effect only when a
        /// new connection is opened.
        /// </summary>
        private void createSqlBuilder()
        {
            _builder = SqlBilderCreator.CreateSqlBuilder(_connection.ConnectionString);
            _builder.PlateTable = _ctrl.Setup.Table;
            _builder.Method = _ctrl.Setup.Method;
            _builder.PlateField = _ctrl.Setup.Field;
            _builder.ViewFields = _ctrl.Setup.FieldNames.Pairs;
            _builder.MaxItems = _ctrl.Setup.MaxItems;
            _builder.SQL = _ctrl.Setup.CustomSQL;
            _builder.InternalDatabase = InternalDatabase;
            _builder.MaxErrors = _ctrl.Setup.MaxErrors;
            _builder.Id = _ctrl.Setup.Id;
        }

        /// <summary>
        /// Every call raises OnSearchResult exactly once, with an error or a table. The result is
        /// disposed once the handlers return.
        /// </summary>
        public void Execute(INumberDetectedLprCommand cmd)
        {
            using (SearchResult result = new SearchResult() { Number = cmd, })
            {
                try
                {
                    lock (_lockConnection)
                    {
                        openConnection();
                        _builder.Plate = cmd.Plate;
                        result.SQL = _builder.ToSql();
                        result.InternalDatabase = _builder.InternalDatabase;
                        DataTable dataTable = new DataTable("row");
                        // The adapter type must match the connection created in
                        // activateConnection; the casts rely on both using the same Jet test.
                        if (SqlBilderCreator.IsJet40(_connection.ConnectionString))
                            using (OleDbDataAdapter adapter = new OleDbDataAdapter(result.SQL, (OleDbConnection)_connection))
                                adapter.Fill(dataTable);
                        else
                            using (SqlDataAdapter adapter = new SqlDataAdapter(result.SQL, (SqlConnection)_connection))
                                adapter.Fill(dataTable);
                        result.Time = cmd.Time;
                        foreach (KeyValuePair<string, string> pair in _ctrl.Setup.FieldNames.Pairs)
                        {
                            // Looking up a missing name returns null, so captions are applied only
                            // to columns the query actually returned.
                            DataColumn dataColumn = dataTable.Columns[pair.Key];
                            if (dataColumn != null)
                                dataColumn.Caption = pair.Value.Clone() as string;
                        }
                        result.Result = dataTable;
                    }
                }
                catch (Exception e)
                {
                    result.Error = e;
                }

                CSU.Call(this, OnSearchResult, new ContainingEventArgs<SearchResult>(result));
            }
        }

        #region IQueryNumber

        public event EventHandler<ContainingEventArgs<SearchResult>> OnSearchResult;

        /// <summary>
        /// Only detaches from the controller; the connection itself is closed by the controller's
        /// OnDestroy or a setup change.
        /// </summary>
        void IDisposable.Dispose()
        {
            Ctrl = null;
        }
        #endregion
    }
}
