/*
 * Text command over the shared connection, built with an optional transaction and a timeout in
 * seconds. ConnectionSQL.GetQuery creates it with empty text, so SetCommand must supply the SQL
 * before execution.
 */
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace DBConnectionMngr
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class SQLQueryImpl : SQLCommand, IQuery
  {
    public SQLQueryImpl(SqlConnection dbConn, string sql, int timeout, SqlTransaction transaction)
    {
      _connection = dbConn;
      _cmd = new SqlCommand(sql, _connection, transaction);
      _cmd.CommandType = CommandType.Text;
      _cmd.CommandTimeout = timeout;
    }

    #region IQuery methods

    // sets the sql statement to the command
    public void SetCommand(string sql_cmd)
    {
      _cmd.CommandText = sql_cmd;
    }
    #endregion
  }
}
