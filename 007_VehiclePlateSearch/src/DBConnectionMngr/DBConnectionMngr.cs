/*
 * Caches one connection per server-and-database key in a static dictionary guarded by a lock, so
 * repeated requests for the same pair share one IConnection. Only MSSQL connections are built;
 * Oracle and Sybase requests throw DBConnException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DBConnectionMngr
{
  internal class DBConnException : ApplicationException
  {
    public DBConnException(string message)
      : base(message)
    {
    }
  }

  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal static class DBConnectionManager
  {
    /// <summary>
    /// Each list holds the cached connection at index 0, and that entry is what lookups return.
    /// </summary>
    private static Dictionary<string, List<IConnection>> connList = new Dictionary<string, List<IConnection>>();
    private static object syncObj = new object();

    public static IConnection GetConnectionByServer(string serverName, string dbName, DBTypes dbType, int timeout)
    {
      IConnection conn = null;
      // The key is the two names joined with no separator: server "srv" and database "main" give
      // "srvmain".
      string connStr = serverName + dbName;
      // The lookup and the insert run under one lock, so two threads cannot both create a
      // connection for the same key.
      lock (syncObj)
      {
        if (connList.ContainsKey(connStr) == true)
        {
          conn = connList[connStr][0];
        }
        else
        {
          switch (dbType)
          {
            case DBTypes.dbtMSSQL:
              conn = ConnectionSQL.GetConnection(serverName, dbName, timeout);
              break;
            case DBTypes.dbtOracle:
              throw new DBConnException("The Oracle DB connection is not implemented.");
            case DBTypes.dbtSybase:
              throw new DBConnException("The Sybase DB connection is not implemented.");
          }

          var referenceCount = new List<IConnection>();
          referenceCount.Add(conn);
          connList[connStr] = referenceCount;
        }
      }

      return conn;
    }

    public static IConnection GetConnectionByConnStr(string dbID, string connStr, DBTypes dbType)
    {
      IConnection conn = null;
      lock (syncObj)
      {
        // Looks up by dbID, not by the connection string. On a miss the new connection is returned
        // without being added to connList.
        if (connList.ContainsKey(dbID) == true)
        {
          conn = connList[dbID][0];
        }
        else
        {
          switch (dbType)
          {
            case DBTypes.dbtMSSQL:
              conn = ConnectionSQL.GetConnection(connStr);
              break;
            case DBTypes.dbtOracle:
              throw new DBConnException("The Oracle DB connection is not implemented.");
            case DBTypes.dbtSybase:
              throw new DBConnException("The Sybase DB connection is not implemented.");
          }
        }
      }

      return conn;
    }
  }
}
