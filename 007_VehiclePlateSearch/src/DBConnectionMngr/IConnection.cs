namespace DBConnectionMngr;

/// <summary>
/// Соединение
/// </summary>
public interface IConnection
{
    /// <summary>
    /// Начать транзакцию
    /// </summary>
    void BeginTransaction();

    /// <summary>
    /// Закончить транзакцию
    /// </summary>
    /// <param name="commit">true - фиксировать, false - откатить</param>
    void EndTransaction(bool commit);

    /// <summary>
    /// Получить хранимку
    /// </summary>
    /// <param name="spName">имя хранимки</param>
    /// <param name="timeout">время ожидания</param>
    /// <returns></returns>
    IStoredProcedure GetSP(string spName, int timeout);

    /// <summary>
    /// Получить SQL
    /// </summary>
    /// <param name="timeout">время ожидания</param>
    /// <returns></returns>
    IQuery GetQuery(int timeout);
}
