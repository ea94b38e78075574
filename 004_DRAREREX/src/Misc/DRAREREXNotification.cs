using System.Collections.Generic;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Thread-safe add and remove of listeners; enumeration returns the live list with no lock.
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
            // Advise or Unadvise during a foreach makes the enumerator throw
            // InvalidOperationException.
            return m_ListNotification.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_ListNotification.GetEnumerator();
        }
        #endregion
    }
}
