/*
 * Holds the shared query setup in one lazily created instance: the database expression helper used
 * by FilterCreator, the named database connections, and one item list per BaseObjectLst subclass.
 * Setting a connection by name stores or removes it, reloads every list from all checked
 * connections, and raises OnConnectionChanged. Changing a connection's check also triggers a
 * reload. Lists are looked up by type, and the lookup throws for a type that was never registered.
 * Each dictionary has its own lock, and they are taken in a fixed order: the list dictionary
 * first, then the connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;
using DRAREREX.Misc.Database.Interface;
using VehiclePlateSearch.Misc.DbConvertor;
using VehiclePlateSearch.Misc.DbConverter;

namespace VehiclePlateSearch.Misc
{
    internal class FilterDetailQuery : IFilterDetailQuery
    {
        private static FilterDetailQuery _handle;
        /// <summary>
        /// Created on first access; its constructor loads the lists, but since there are no
        /// connections yet they are only cleared.
        /// </summary>
        public static FilterDetailQuery Handle
        {
            get
            {
                if (_handle == null)
                {
                    _handle = new FilterDetailQuery();
                }
                return _handle;
            }
        }

        private IDataBaseExpression _dbExpression;
        /// <summary>
        /// Guarded by lockExpression so a swap from another thread is seen whole. If null is
        /// assigned, the FilterCreator builders return null.
        /// </summary>
        public IDataBaseExpression Expression
        {
            get
            {
                lock (lockExpression)
                {
                    return _dbExpression;
                }
            }
            set
            {
                lock (lockExpression)
                {
                    _dbExpression = value;
                }                
            }
        }

        /// <summary>
        /// Holds one list per concrete type; registering a type again replaces its instance.
        /// </summary>
        private Dictionary<Type, BaseObjectLst> _dictionaryBaseObjectLst = new Dictionary<Type, BaseObjectLst>();

        /// <summary>
        /// объект для потоконезависимости присваивания значения выражений
        /// </summary>
        private object lockExpression = new object();

        public event EventHandler OnConnectionChanged;
        private Dictionary<string, ConnectionHolder> _dicConnection = new Dictionary<string, ConnectionHolder>();
        public FilterDetailQuery()
        {
            // Defaults to the MSSQL XML expression implementation.
            _dbExpression = new DRAREREX.Misc.Database.Implementation.MSSQLXMLDataBaseExpression();

            initObjectLst();
            ReadItems();
        }

        /// <summary>
        /// Thirteen lists are registered here; any type left out makes the Type indexer throw for
        /// it.
        /// </summary>
        private void initObjectLst()
        {
            RegisterObjectLst<DetectorBaseObjectLst>();
            RegisterObjectLst<ExDbBaseObjectLst>();                              
            RegisterObjectLst<CountryObjectLst>();
            RegisterObjectLst<NumberRegionBaseObjectLst>();
            RegisterObjectLst<UsersBaseObjectLst>();
            RegisterObjectLst<NumberRegionTextBaseObjectLst>();
            RegisterObjectLst<PlateColorBaseObjectLst>();
            RegisterObjectLst<CameraBaseObjectLst>();
            RegisterObjectLst<BrandBaseObjectLst>();
            RegisterObjectLst<ModelBaseObjectLst>();
            RegisterObjectLst<TypeBaseObjectLst>();
            RegisterObjectLst<VehicleColorBaseObjectLst>();
            RegisterObjectLst<CategoryBaseObjectLst>();
        }

        public bool IsEmpty
        {
            get
            {
                lock (_dicConnection)
                {
                    // True when no connection is checked, including when no connection is
                    // registered at all.
                    return _dicConnection.Values.Count(o => o.Checked) == 0;
                }
            }
        }

        public void RegisterObjectLst<T>() where T : BaseObjectLst
        {
            // Creates T through its parameterless constructor. If that fails, the error is traced
            // and T stays unregistered, or keeps its earlier instance.
            try
            {
                lock (_dictionaryBaseObjectLst)
                {
                    Type t = typeof(T);
                    _dictionaryBaseObjectLst[t] = (BaseObjectLst)Activator.CreateInstance(t);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("RegisterObjectLst<T> error:" + ex.Message);
            }
        }

        public void UnregisterObjectLst<T>() where T : BaseObjectLst
        {
            lock (_dictionaryBaseObjectLst)
            {
                Type t = typeof(T);
                _dictionaryBaseObjectLst.Remove(t);
            }
        }

        public void ReadItems()
        {
            // For each list: clear it, which raises its update event, then query every checked
            // connection in turn so their results merge. A failing query is ignored and the
            // remaining connections still run. A list with no checked connection stays empty,
            // without its "not specified" item.
            lock (_dictionaryBaseObjectLst)
            {
                lock (_dicConnection)
                {
                    foreach (BaseObjectLst bol in _dictionaryBaseObjectLst.Values)
                    {
                        bol.Clear();

                        foreach (var connection in _dicConnection.Values)
                        {
                            try
                            {
                                if (connection.Checked)
                                {
                                    bol.QueryData(connection.Connection);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        public ConnectionHolder this[string key]
        {
            get
            {
                lock (_dicConnection)
                {
                    ConnectionHolder cn = null;
                    _dicConnection.TryGetValue(key, out cn);

                    return cn;
                }
            }

            set
            {
                // Takes the locks in the same order as ReadItems, which it then calls while
                // holding them; Monitor locks are re-entrant, so this does not block itself.
                lock (_dictionaryBaseObjectLst)
                lock (_dicConnection)
                {
                    if (value == null)
                    {
                        _dicConnection.Remove(key);
                    }
                    else
                    {
                        _dicConnection[key] = value;
                    }

                    // The reload runs before OnChecked is subscribed; after that, check changes
                    // reload again through value_OnChecked.
                    ReadItems();
                    if (value != null)
                    {
                        value.OnChecked += new EventHandler(value_OnChecked);
                    }

                    // Raised while both locks are still held.
                    CSU.Call(this, OnConnectionChanged);
                }
            }
        }

        void value_OnChecked(object sender, EventArgs e)
        {
            ReadItems();
        }

        public BaseObjectLst this[Type t]
        {
            get
            {
                lock (_dictionaryBaseObjectLst)
                {
                    BaseObjectLst bol;

                    if (_dictionaryBaseObjectLst.TryGetValue(t, out bol))
                    {
                        return bol;
                    }
                }

                // An unregistered type is reported by name through NotImplementedException.
                throw new NotImplementedException(t.ToString());
            }
        }

        public BaseObjectLst GetBaseObjectLst<T>()
        {
            // T has no constraint, so a type that is not a list compiles and then fails in the
            // indexer.
            return this[typeof(T)];
        }
    }
}
