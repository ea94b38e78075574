namespace Lockers;

/// <summary>
/// Синхронизация по мьютексу (значительно более эффективно для экземплярных объектов)
/// </summary>
internal interface ILockMutex
{
    /// <summary>
    /// Reports whether the named mutex already exists.
    /// </summary>
    bool Exists();
}
