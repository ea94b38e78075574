/*
 * Records a database failure for one SearchDatabase as an ErrorRecord, with a description,
 * optional SQL text and a status. Key gives one slot per database, so records for the same
 * database share a key, and IsChanged reports a change only when the status differs.
 */
namespace VehicleTracerCommon.Entities
{
    public class DBError : ErrorRecord
    {
        private const string KEY = "DB";

        SearchDatabase _db;
        Interfaces.ErrorStatus _status;
        string _description;
        string _sql;

        /// <summary>
        /// The short form carries no text, no SQL and the status Ok.
        /// </summary>
        public DBError(SearchDatabase db) : this(db, null, null, Interfaces.ErrorStatus.Ok) { }

        public DBError(SearchDatabase db, string description, string sql, Interfaces.ErrorStatus status)
        {
            _db = db;
            _status = status;
            _description = description;
            _sql = sql;
        }

        public override string Key
        {
            get { return string.Format("{0}_{1}", KEY, _db != null ? _db.Id : null); }
        }

        public override string ToString()
        {
            string res = string.Format("{0}: {1}", _db, _description);
            if (!string.IsNullOrEmpty(_sql))
                res += string.Format(" SQL: {0}", _sql);
            return res;
        }

        public override Interfaces.ErrorStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// A record that is not a DBError never counts as changed.
        /// </summary>
        public override bool IsChanged(Interfaces.IErrorRecord error)
        {
            DBError p = error as DBError;
            return (p != null && Status != p.Status);
        }
    }
}
