/*
 * Stored-procedure command over the shared connection. spName becomes the command text,
 * CommandType.StoredProcedure makes SqlClient call it by name, and parameters are added through
 * the inherited SetParam overloads.
 */
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace DBConnectionMngr
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class SQLStoredProcedure : SQLCommand, IStoredProcedure
  {
    public SQLStoredProcedure(SqlConnection dbConn, string spName, int timeout, SqlTransaction transaction)
    {
      _connection = dbConn;
      _cmd = new SqlCommand(spName, _connection, transaction);
      _cmd.CommandType = CommandType.StoredProcedure;
      _cmd.CommandTimeout = timeout;
    }
  }
}
