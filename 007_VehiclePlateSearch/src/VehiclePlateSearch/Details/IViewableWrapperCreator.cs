namespace VehiclePlateSearch.Details;

///<summary>
/// Представление объкта вида (в грид например)
///</summary>
internal interface IViewableWrapperCreator<T>
{
    ///<summary>
    /// Метод объект представленный для просмотра и использования в грид контроле
    /// типа для отображения, должен быть предоставлен в наследниках
    ///</summary>
    ///<param name="innerObject">объек, который показывается</param>
    object GetViewableObject(T innerObject);
}
