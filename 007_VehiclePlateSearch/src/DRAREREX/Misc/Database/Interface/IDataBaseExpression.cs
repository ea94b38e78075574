namespace DRAREREX.Misc.Database.Interface;

/// <summary>
/// Операции со b 
/// </summary>
public interface IDataBaseExpression
{
    /// <summary>
    /// Меньше ЗНАЧЕНИЯ
    /// </summary>
    string Less(object value);

    /// <summary>
    /// Больше ЗНАЧЕНИЯ
    /// </summary>
    string Great(object value);

    /// <summary>
    /// Меньше или равно ЗНАЧЕНИЯ
    /// </summary>
    string LessOrEqual(object value);

    /// <summary>
    /// Больше или равно ЗНАЧЕНИЯ
    /// </summary>
    string GreatOrEqual(object value);

    /// <summary>
    /// ЗНАЧЕНИЯ между 
    /// </summary>
    string Between(object min, object max);

    /// <summary>
    /// ЗНАЧЕНИЯ = 
    /// </summary>
    string Equal(object value);

    /// <summary>
    /// ЗНАЧЕНИЯ <> 
    /// </summary>
    string Not(object value);

    /// <summary>
    /// ЗНАЧЕНИЯ like 
    /// <remarks>метод обрабатывает символ '*' для подбора частичных совпадений</remarks>
    /// </summary>
    string Like(string value);

    /// <summary>
    /// Символы которые не прменяются
    /// </summary>
    /// <returns></returns>
    char[] SearchTextExpression();

    /// <summary>
    /// Maps AND or OR to its SQL keyword text.
    /// </summary>
    string GetOperation(FieldCompareOperation operation);
}
