namespace DRAREREX.Misc.Database.Interface;

/// <summary>
/// Опрерация сравнения
/// </summary>
public enum FieldCompareOperation
{
    /// <summary>
    /// И
    /// </summary>
    AND = 0,

    /// <summary>
    /// Или
    /// </summary>
    OR = 1
}
