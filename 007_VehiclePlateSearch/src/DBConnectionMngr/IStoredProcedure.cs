namespace DBConnectionMngr;

/// <summary>
/// A stored procedure of a connection: a command that runs by its procedure name.
/// </summary>
public interface IStoredProcedure : ICommand
{
}
