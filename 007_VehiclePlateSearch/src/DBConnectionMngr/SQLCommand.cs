/*
 * Shared base for the SQL query and stored-procedure wrappers. Subclasses set _connection and
 * _cmd, callers add typed parameters, and then the command runs synchronously or asynchronously.
 * The synchronous paths catch every exception, raise ExecutionError with a "DB Error: " prefix and
 * return null or -1. The async paths let exceptions reach the awaiting caller. Results come back
 * as a DataSet holding one DataTable per result set.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAREREX.Misc;

namespace DBConnectionMngr
{
  /// <summary>
  /// Derives from DbDataAdapter to reach its protected Fill(DataTable, IDataReader), which loads
  /// the reader's current result set into a table.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class SQLCommand : DbDataAdapter, ICommand
  {
    protected SqlCommand _cmd = null;
    protected SqlConnection _connection = null;

    // Executes the query, and returns the DataSet object.
    public DataSet Execute()
    {
      try
      {
        // Opens the connection lazily and leaves it open afterwards, because the connection is
        // shared with the other commands of its ConnectionSQL.
        openConnection();
        using (var reader = _cmd.ExecuteReader())
        {
          return fillFrReader(reader);
        }
      }
      catch (System.Exception e)
      {
        ErrorProc(e.Message);
      }

      return null;
    }

    // Executes the non query functions such as Insert, Alter, etc.
    public int ExecuteNonResult()
    {
      try
      {
        openConnection();
        return _cmd.ExecuteNonQuery();
      }
      catch (System.Exception e)
      {
        ErrorProc(e.Message);
      }

      // ExecuteNonQuery itself also returns -1 for statements that count no affected rows, so -1
      // alone does not prove that an error occurred.
      return -1;
    }

    public async Task<DataSet> AsyncExecute()
    {
      openConnection();
      using (var reader = await _cmd.ExecuteReaderAsync())
      {
        return fillFrReader(reader);
      }
    }

    public async Task<int> AsyncExecuteNonResult()
    {
      openConnection();
      return await _cmd.ExecuteNonQueryAsync();
    }

    public void CancelExecute()
    {
      _cmd.Cancel();
    }

    /// <summary>
    /// Strings map to NVarChar with the given size. The other overloads pass size 0, so no Size is
    /// set for them.
    /// </summary>
    public void SetParam(string param_name, string param_value, int param_size, bool isInput)
    {
      setParam(param_name, SqlDbType.NVarChar, param_value, param_size, isInput);
    }

    public void SetParam(string param_name, int param_value, bool isInput)
    {
      setParam(param_name, SqlDbType.Int, param_value, 0, isInput);
    }

    public void SetParam(string param_name, double param_value, bool isInput)
    {
      setParam(param_name, SqlDbType.Float, param_value, 0, isInput);
    }

    public void SetParam(string param_name, System.DateTime param_value, bool isInput)
    {
      setParam(param_name, SqlDbType.DateTime, param_value, 0, isInput);
    }

    // Command return values setting.
    public object GetOutputParam(string param_name)
    {
      // The value is filled in only after the command has run. The name must match one given to
      // SetParam, or the indexer throws.
      return _cmd.Parameters[param_name].Value;
    }

    // Execution error occured event
    public event ContainingEventHandler<string> ExecutionError;

    private DataSet fillFrReader(IDataReader reader)
    {
      var set = new DataSet();
      // The do-while adds a table before asking for the next result set, so the DataSet always
      // holds at least one table. A batch of two SELECTs yields Tables[0] and Tables[1].
      do
      {
        var table = new DataTable();
        Fill(table, reader);
        set.Tables.Add(table);
      }
      while (reader.NextResult());

      reader.Close();
      return set;
    }

    // Open the db connection if it's not open.
    private void openConnection()
    {
      if (_connection.State != ConnectionState.Open)
      {
        _connection.Open();
      }
    }

    private void ErrorProc(string errorText)
    {
      // With no subscribers nothing is raised, and the caller sees only the null or -1 result.
      ExecutionError?.Invoke(this, new ContainingEventArgs<string>("DB Error: " + errorText));
    }

    // generic function to set sql command parameter
    private void setParam(string param_name, SqlDbType param_type, object param_value, int param_size, bool isInput)
    {
      try
      {
        var parameter = new SqlParameter();
        parameter.ParameterName = param_name;
        parameter.SqlDbType = param_type;
        // Size 0 leaves Size unset, so SqlClient infers it from the value.
        if (param_size > 0)
        {
          parameter.Size = param_size;
        }

        if (isInput)
        {
          parameter.Value = param_value;
          parameter.Direction = ParameterDirection.Input;
        }
        else
        {
          // Output parameters get no value; their result is read with GetOutputParam after
          // execution.
          parameter.Direction = ParameterDirection.Output;
        }

        _cmd.Parameters.Add(parameter);
      }
      catch (System.Exception e)
      {
        // A failure here is reported through ExecutionError, and the parameter is not added.
        ErrorProc(e.Message);
      }
    }
  }
}
