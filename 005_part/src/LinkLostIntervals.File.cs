using System;
using System.Collections.Generic;
using System.IO;

    partial class LinkLostIntervals
    {
        /// <summary>
        /// A copy of the stored intervals, taken under the mutex.
        /// </summary>
        public List<KeyValuePair<DateTime, DateTime>> GetIntervals()
        {
            m_mutex.WaitOne();
            List<KeyValuePair<DateTime, DateTime>> intervals = new List<KeyValuePair<DateTime, DateTime>>(m_intervals);
            m_mutex.ReleaseMutex();
            return intervals;
        }

        /// <summary>
        /// Writes what loadIntervalsFromFile reads: the time of the last frame read, then the start
        /// and the end of each interval, one a line, in the current culture. The caller holds the
        /// mutex.
        /// </summary>
        private void saveIntervalsInFile()
        {
            try
            {
                using (StreamWriter stream = new StreamWriter(m_fileName, false))
                {
                    stream.WriteLine(m_dateTime);
                    foreach (KeyValuePair<DateTime, DateTime> interval in m_intervals)
                    {
                        stream.WriteLine(interval.Key);
                        stream.WriteLine(interval.Value);
                    }
                }
            }
            catch (Exception e)
            {
                handleException(e);
            }
        }
    }
