/*
 * Keeps a shared list of display/value items loaded from one stored procedure and notifies
 * subscribers when it changes. Subclasses name the procedure and turn each result row into an item
 * through GetContainerItem. QueryData runs the procedure on one connection and appends new rows,
 * so calling it for several connections merges their results. Clear empties the list. Both raise
 * OnUpdateItems with a copy of the items. When enabled, a "not specified" item whose value is "IS
 * NULL" is placed ahead of the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VehiclePlateSearch.Misc.DbConvertor;
using DBConnectionMngr;
using VehiclePlateSearch.UI;
using System.Diagnostics;
using DRAREREX.Misc;
namespace VehiclePlateSearch.Misc.DbConvertor
{
    abstract class BaseObjectLst
    {        
        public event ContainingEventHandler<IEnumerable<ContainerItem<object>>> OnUpdateItems;

        private const string BASE_OBJECT_IS_NULL = "IS NULL";

        private string _spName;
        protected List<ContainerItem<object>> _items = new List<ContainerItem<object>>();
        /// <summary>
        /// Set only by the two-argument constructor; when it is false, no "not specified" item is
        /// ever added.
        /// </summary>
        private bool _emptyExist { get; set; }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while another thread is
        /// loading.
        /// </summary>
        public List<ContainerItem<object>> Items { get { lock (_items) return new List<ContainerItem<object>>(_items); } }

        protected abstract ContainerItem<object> GetContainerItem(DataRow row);

        public BaseObjectLst(string spName)
        {
            _spName = spName;
        }

        public BaseObjectLst(string spName, bool emptyExist)
        {
            _spName = spName;
            _emptyExist = emptyExist;
        }

        public void Clear()
        {
            lock (_items)
            {
                _items.Clear();
            }
            CSU.Call(this, OnUpdateItems, Items);
        }

        public void QueryData(IConnection dbConnection)
        {
            try
            {
                lock (_items)
                {
                    // The empty item is added before the connection checks, so it is present even
                    // when no query runs. The Exists check keeps repeated calls from adding an
                    // equal item twice.
                    if (_emptyExist && EmptyContainerItem != null)
                    {
                        if (!_items.Exists(o => o.Equals((object) EmptyContainerItem)))
                        {
                            _items.Add(EmptyContainerItem);
                        }                        
                    }

                    // Returning here, or at a null procedure below, skips OnUpdateItems, so
                    // subscribers are not told about an empty item that was just added.
                    if (dbConnection == null || String.IsNullOrEmpty(_spName))
                    {
                        return;
                    }

                    IStoredProcedure sp = dbConnection.GetSP(_spName, DatabaseSettings.Instance.Timeout);
                    if (sp == null)
                    {
                        return;
                    }

                    DataSet ds = sp.Execute();
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // Only the first result table is read. Rows that convert to null or equal
                        // an existing item are skipped, which drops duplicates coming from several
                        // connections.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            ContainerItem<object> cio = GetContainerItem(row);
                            if ((cio != null) && !_items.Exists(e => e.Equals((object)cio)))
                            {
                                _items.Add(cio);
                            }
                        }
                    }
                }

                CSU.Call(this, OnUpdateItems, Items);
            }
            catch (Exception ex)
            {
                // Logs the message and rethrows, so the caller decides what to do. ReadItems in
                // FilterDetailQuery ignores the failure for each connection.
                Trace.WriteLine("throw in BaseObjectLst.QueryData Error:" + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns a new instance on every read; its text comes from Resource1.NotSpecified and its
        /// value is the "IS NULL" condition.
        /// </summary>
        protected virtual ContainerItem<object> EmptyContainerItem { get { return new ContainerItem<object>(Resource1.NotSpecified, BASE_OBJECT_IS_NULL); } }
    }
}
