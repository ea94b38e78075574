/*
 * Exposes a single check for whether the mutex exists.
 */
namespace Lockers
{
  interface ILockMutex
  {
    bool Exists();
  }
}
