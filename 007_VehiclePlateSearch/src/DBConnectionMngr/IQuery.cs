namespace DBConnectionMngr;

/// <summary>
/// Запрос
/// </summary>
public interface IQuery: ICommand
{
    /// <summary>
    /// Sets the SQL text; call it before Execute, and any parameters go through SetParam.
    /// </summary>
    void SetCommand(string sql_cmd);
}
