using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

    partial class FtpFileServer
    {
        /// <summary>
        /// Stops the worker, which sees m_stop between and during its downloads; a frame that it
        /// holds for the host is dropped, so it does not wait for the host to take it.
        /// </summary>
        public void Destroy()
        {
            m_stop = true;
            m_mutex.WaitOne();
            m_buf = null;
            m_mutex.ReleaseMutex();
            m_linkLostIntervals.OnIntervalAdd -= this.onAddNewInterval;
            if (m_thread != null && m_thread != Thread.CurrentThread)
            {
                m_thread.Join(5000);
            }
        }

        /// <summary>
        /// Takes the frame that the worker has downloaded, if one is waiting: its bytes, its time
        /// (from its path) and how far the batch has come; the worker then fetches the next.
        /// </summary>
        public bool GetFile(out byte[] data, out DateTime date, out int current, out int total)
        {
            data = null;
            date = DateTime.MinValue;
            m_mutex.WaitOne();
            current = m_current;
            total = m_total;
            if (m_buf != null)
            {
                data = new byte[m_bufLength];
                Array.Copy(m_buf, data, m_bufLength);
                date = (DateTime)m_fileDate;
                m_buf = null;
                m_bufLength = 0;
                m_fileDate = null;
            }
            m_mutex.ReleaseMutex();
            return data != null;
        }

        /// <summary>
        /// The days that the intervals touch, each once, in the order met.
        /// </summary>
        private List<DateTime> getDayList(List<KeyValuePair<DateTime, DateTime>> listIntervals)
        {
            List<DateTime> days = new List<DateTime>();
            foreach (KeyValuePair<DateTime, DateTime> interval in listIntervals)
            {
                for (DateTime day = interval.Key.Date; lessOrEqualDate(day, interval.Value); day = day.AddDays(1))
                {
                    if (!days.Exists(d => isEqualDate(d, day)))
                    {
                        days.Add(day);
                    }
                }
            }
            return days;
        }

        /// <summary>
        /// The time of a file from its path, yyyy/MM/dd/HH_mm_ss_ff.jpg (ff: hundredths).
        /// </summary>
        private void UpdateLastFileDateTime(string path)
        {
            m_fileDate = DateTime.ParseExact(path.Substring(0, 22), "yyyy/MM/dd/HH_mm_ss_ff", CultureInfo.InvariantCulture);
        }
    }
