using System;
using System.Data;
using System.Threading.Tasks;

using DRAREREX.Misc;

namespace DBConnectionMngr;

/// <summary>
/// Команда работы с БД
/// </summary>
public interface ICommand
{
    /// <summary>
    /// Асинхронный метод выполняющий запрос
    /// </summary>
    /// <returns>Результат</returns>
    Task<DataSet> AsyncExecute();

    /// <summary>
    /// Runs the command without a result set; the int is the count the provider reports.
    /// </summary>
    Task<int> AsyncExecuteNonResult();

    /// <summary>
    /// Выполнить
    /// </summary>
    /// <returns>Результат</returns>
    DataSet Execute();

    /// <summary>
    /// Blocking counterpart of AsyncExecuteNonResult.
    /// </summary>
    int ExecuteNonResult();

    /// <summary>
    /// Отменить исполнение
    /// </summary>
    void CancelExecute();

    /// <summary>
    /// установить параметр
    /// </summary>
    /// <param name="param_name">имя параметра</param>
    /// <param name="param_value">значение параметра</param>
    /// <param name="param_size">размер параметра</param>
    /// <param name="isInput">входной ли параметр (если нет - выходной)</param>
    void SetParam(string param_name, string param_value, int param_size, bool isInput);
    /// <summary>
    /// The size is omitted for int, double and DateTime parameters, since they are fixed-size
    /// values.
    /// </summary>
    void SetParam(string param_name, int param_value, bool isInput);
    void SetParam(string param_name, double param_value, bool isInput);
    void SetParam(string param_name, DateTime param_value, bool isInput);

    /// <summary>
    /// Получить выходной параметр
    /// </summary>
    /// <param name="param_name">имя параметра</param>
    /// <returns>параметр</returns>
    object GetOutputParam(string param_name);

    /// <summary>
    /// сообщает об ошибке при выполнении sql запроса
    /// </summary>
    event ContainingEventHandler<string> ExecutionError;
}
