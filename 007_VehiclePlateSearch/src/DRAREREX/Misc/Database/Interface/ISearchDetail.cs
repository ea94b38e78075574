namespace DRAREREX.Misc.Database.Interface;

public interface ISearchDetail
{
    /// <summary>
    /// Конвертирует в запрос
    /// </summary>
    /// <returns></returns>
    string ToQuery();
}
