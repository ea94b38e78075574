/*
 * Builds a SELECT statement by filling tokens in a text template. ToSql requires PlateTable. It
 * takes the built-in SqlFormat, or the caller's SQL when Method is SEARCH_AS_SQL, then replaces
 * %TOP%, %FIELD%, %TABLE%, %WHERE% and %PLATE% in that order. Subclasses provide the dialect by
 * replacing SqlFormat, overriding FormatMaxItem and filling Where before calling this ToSql.
 * ViewFields turns column pairs into a field list, and Plate stores the search value with * mapped
 * to %.
 */
using System;
using System.Collections.Generic;
using Lprdb.InterfaceClient;

using Diagnostics = System.Diagnostics;

namespace Lprdb.ImplementClient
{
    internal class BaseSqlBuilder : InterfaceClient.ISqlBuilder
    {
        public bool InternalDatabase { get; set; }

        #region ISqlBuilder Members

        /// <summary>
        /// Only keys are used and values are ignored: keys "a", "" and "b" build " a,  b, ", and
        /// cutting at the last comma leaves " a,  b". A null value leaves the list empty, so ToSql
        /// selects " * ".
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, string>> ViewFields
        {
            set
            {
                try
                {
                    FormatViewField = String.Empty;
                    if (value != null)
                    {
                        foreach (KeyValuePair<string, string> ent in value)
                        {
                            if (!String.IsNullOrEmpty(ent.Key))
                            {
                                FormatViewField += String.Format(" {0}, ", ent.Key);
                            }
                        }
                        int index = FormatViewField.LastIndexOf(',');
                        if (index >= 0)
                        {
                            FormatViewField = FormatViewField.Remove(index);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FormatViewField = String.Empty;
                    Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private string _formatViewField = String.Empty;
        protected virtual string FormatViewField
        {
            get { return _formatViewField; }
            set
            {
                // Null is stored as empty, so later += concatenation and the empty check in ToSql
                // see a string.
                if (String.IsNullOrEmpty(value))
                {
                    value = String.Empty;
                }
                _formatViewField = value;
            }
        }

        public virtual string PlateTable
        {
            get;
            set;
        }

        public virtual string PlateField
        {
            get;
            set;
        }

        public virtual Guid Id
        {
            get;
            set;
        }

        public virtual int MaxItems
        {
            get;
            set;
        }

        /// <summary>
        /// Searches default to a LIKE match when Method is never set.
        /// </summary>
        private EQueryMethod _method = EQueryMethod.SEARCH_AS_LIKE;
        public virtual EQueryMethod Method
        {
            get
            { return _method; }
            set
            {
                _method = value;
            }
        }

        public virtual string SQL
        {
            get;
            set;
        }

        public virtual string Plate
        {
            get
            { return VehicleNumber; }
            set
            {
                // An empty string is rejected the same way as null, with the name "Plate".
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Plate");
                }

                // The * wildcard becomes SQL %, so "A12*" is stored as "A12%".
                VehicleNumber = value.Replace('*', '%');
            }
        }

        protected string EscapedPlate
        {
            // Single quotes are doubled for use inside a quoted SQL literal: O'B becomes O''B.
            get { return (Plate ?? String.Empty).Replace("'", "''"); }
        }

        protected virtual string FormatMaxItem
        {
            // The base template applies no row limit; Jet40BaseSqlBuilder overrides this to emit
            // TOP.
            get { return String.Empty; }
        }

        /// <summary>
        /// Only PlateTable is checked; the other properties may be empty when ToSql runs.
        /// </summary>
        private void CheckProperty()
        {
            if (String.IsNullOrEmpty(PlateTable))
            {
                throw new ArgumentNullException("Table");
            }
        }
        public int MaxErrors { get; set; }

        protected string SqlFormat = "SELECT %TOP% %FIELD% FROM %TABLE% WITH (NOLOCK) %WHERE%";
        /// <summary>
        /// The base ToSql never fills Where, so without a subclass the statement has no filter.
        /// </summary>
        protected string Where = String.Empty;
        protected string VehicleNumber = String.Empty;
        protected string SelectAll = " * ";

        public virtual string ToSql()
        {
            CheckProperty();
            string sql, field;
            field = String.IsNullOrEmpty(FormatViewField) ? SelectAll : FormatViewField;
            if (Method != EQueryMethod.SEARCH_AS_SQL)
            {
                sql = SqlFormat;
            }
            else
            {
                // The caller's SQL goes through the same token replacement, so it may use %TABLE%,
                // %PLATE% and the other tokens.
                sql = this.SQL;
            }
            sql = sql.Replace("%TOP%", FormatMaxItem);
            sql = sql.Replace("%FIELD%", field);
            sql = sql.Replace("%TABLE%", PlateTable);
            sql = sql.Replace("%WHERE%", Where);
            // %PLATE% is replaced last, so it is also filled inside the Where text. With table T,
            // no fields and no limit, the default template yields "SELECT    *  FROM T WITH
            // (NOLOCK) ".
            sql = sql.Replace("%PLATE%", EscapedPlate);
            return sql;
        }

        #endregion
    }
}
