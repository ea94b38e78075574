using System.Collections.Generic;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Thread-safe add and remove of listeners; enumeration returns a snapshot taken under the lock.
    /// </summary>
    public class DRAREREXNotification<T> : IEnumerable<T>
    {
        private List<T> m_ListNotification = new List<T>();

        public virtual void Advise(T o)
        {
            lock (m_ListNotification)
                m_ListNotification.Add(o);
        }

        public virtual void Unadvise(T o)
        {
            lock (m_ListNotification)
                m_ListNotification.Remove(o);
        }

        #region IEnumerator
        public IEnumerator<T> GetEnumerator()
        {
            // Advise or Unadvise during a foreach does not affect the snapshot
            // being enumerated.
            lock (m_ListNotification)
                return new List<T>(m_ListNotification).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
