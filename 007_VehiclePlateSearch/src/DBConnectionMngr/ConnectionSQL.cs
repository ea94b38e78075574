/*
 * Wraps one SqlConnection and at most one SqlTransaction behind IConnection. GetConnection builds
 * the object and opens it at once, turning open failures into DBConnException. GetSP and GetQuery
 * then hand out command objects that share the same connection and are enlisted in whatever
 * transaction BeginTransaction started. EndTransaction commits or rolls back and clears that
 * transaction, and Dispose rolls back any open transaction before closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace DBConnectionMngr
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class ConnectionSQL : IConnection
  {
    private SqlConnection connection = null;
    /// <summary>
    /// Null when no transaction is open. BeginTransaction sets it, EndTransaction clears it, and
    /// commands created in between capture its current value.
    /// </summary>
    private SqlTransaction transaction = null;

    /// <summary>
    /// A returned object is already connected. InvalidOperationException and SqlException from Open
    /// become DBConnException, which carries only the original message.
    /// </summary>
    public static ConnectionSQL GetConnection(string connStr)
    {
      var cmgr = new ConnectionSQL(connStr);
      try
      {
        cmgr.Open();
      }
      catch (InvalidOperationException e)
      {
        throw new DBConnException("Connection open error: " + e.Message);
      }
      catch (SqlException e)
      {
        throw new DBConnException("Connection open error: " + e.Message);
      }

      return cmgr;
    }

    /// <summary>
    /// Builds a Windows-authentication connection string with asynchronous processing on; timeout
    /// is in seconds, as ConnectTimeout counts them.
    /// </summary>
    public static ConnectionSQL GetConnection(string sqlServer, string db, int timeout)
    {
      var csb = new SqlConnectionStringBuilder();
      csb.InitialCatalog = db;
      csb.DataSource = sqlServer;
      csb.ConnectTimeout = timeout;
      csb.IntegratedSecurity = true;
      csb.AsynchronousProcessing = true;

      return GetConnection(csb.ConnectionString);
    }

    private ConnectionSQL(string connStr)
    {
      connection = new SqlConnection();
      // Mono's SqlClient refuses "Asynchronous Processing", which .NET 4.5 and later ignore:
      // asynchronous commands work without it.
      if (Type.GetType("Mono.Runtime") != null)
        connStr = DRAREREX.Misc.DRAREREXConnectionStringUtils.RemoveValue(connStr, "Asynchronous Processing");
      connection.ConnectionString = connStr;
    }

    #region IConnection methods

    public void Dispose()
    {
      if (transaction != null)
      {
        // A transaction still open at dispose time is rolled back, never committed.
        EndTransaction(false);
      }

      connection.Close();
    }

    // start a transaction
    public void BeginTransaction()
    {
      // Only one transaction per connection: a second BeginTransaction before EndTransaction
      // throws.
      if (transaction != null)
      {
        throw new DBConcurrencyException("Transaction is already in progress.");
      }

      // The connection may have been closed, so it is reopened before a transaction can start.
      Open();
      transaction = connection.BeginTransaction();
    }

    // end the in-progress transaction
    public void EndTransaction(bool commit)
    {
      if (transaction != null)
      {
        if (commit)
        {
          transaction.Commit();
        }
        else
        {
          transaction.Rollback();
        }

        // Clearing the field lets a later BeginTransaction succeed; EndTransaction with no
        // transaction open does nothing.
        transaction = null;
      }
    }

    // get a stored procedure instance
    public IStoredProcedure GetSP(string spName, int timeout)
    {
      // Commands created here are enlisted in the transaction in progress, if any.
      return new SQLStoredProcedure(connection, spName, timeout, transaction);
    }

    // get a query instance
    public IQuery GetQuery(int timeout)
    {
      // Starts with empty command text; callers set the SQL with SetCommand before executing.
      return new SQLQueryImpl(connection, string.Empty, timeout, transaction);
    }
    #endregion

    protected void Open()
    {
      if (connection.State != ConnectionState.Open)
      {
        connection.Open();
      }
    }

    protected void Close()
    {
      if (connection.State == ConnectionState.Open)
      {
        connection.Close();
      }
    }
  }
}
