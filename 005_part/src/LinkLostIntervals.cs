/*
 * Keeps a list of outage spans as (start, end) pairs and saves it to "arena_{id}.txt" after every
 * change. m_mutex guards the list and the file. m_dateTime holds the last time a frame was read:
 * OnFrameRead moves it forward, and OnConnect turns the gap from it up to the current time into a
 * new interval. AddInterval and OnConnect raise OnIntervalAdd after releasing the lock.
 * RemoveAndResizeIntervalLessThan drops and clips spans once their files have been handled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

    partial class LinkLostIntervals
    {
        public event EventHandler OnIntervalAdd;
        //отсутствия соединения
        List<KeyValuePair<DateTime, DateTime>> m_intervals;
        System.Threading.Mutex m_mutex;
        //имя файла сохранения
        private string m_fileName;
        private DateTime m_dateTime;
        //конструктор
        public LinkLostIntervals(string id)
        {
            m_intervals = new List<KeyValuePair<DateTime, DateTime>>();
            m_mutex = new System.Threading.Mutex();
            // A relative name, so the file lives in the process's current directory; for example,
            // id "7" gives "arena_7.txt".
            m_fileName = String.Format("arena_{0}.txt", id);
            loadIntervalsFromFile();
        }
        public void AddInterval(DateTime start, DateTime end)
        {
            m_mutex.WaitOne();
            KeyValuePair<DateTime, DateTime> interval = new KeyValuePair<DateTime, DateTime>(start, end);
            m_intervals.Add(interval);
            saveIntervalsInFile();
            m_mutex.ReleaseMutex();
            EventArgs arg = new EventArgs();
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            EventHandler handler = OnIntervalAdd;
            if (handler != null)
                 handler(this, arg);           
            
            
        }

        /// <summary>
        /// Works in two steps: spans ending before date are removed, then any span containing date
        /// is clipped to start at it. For example, with date 12:00:01, 11:00–11:30 is removed,
        /// 11:50–12:10 becomes 12:00:01–12:10, and 12:05–12:20 is left as it is.
        /// </summary>
        public void RemoveAndResizeIntervalLessThan(DateTime date)
        {
            m_mutex.WaitOne();
            removeOldIntervals(date);
            for (int i = 0; i < m_intervals.Count; ++i)
            {
                KeyValuePair<DateTime, DateTime> tmp;
                if (m_intervals[i].Key <= date && date <= m_intervals[i].Value)
                {
                    tmp = new KeyValuePair<DateTime, DateTime>(date, m_intervals[i].Value);
                    m_intervals[i] = tmp;
                }
            }
            saveIntervalsInFile();
            m_mutex.ReleaseMutex();
        }


        //вызывается при появлении соединения
        public void OnConnect()
        {
            m_mutex.WaitOne();
            DateTime current = DateTime.Now;
            DateTime tmpDateTime;
            tmpDateTime = m_dateTime;
            // Pushing the next start one second past now keeps the following interval from sharing
            // this one's end second.
            m_dateTime = current.AddSeconds(1);
            // The gap runs from the last frame time to now. If no frame was read since the last
            // connect, it starts one second after that connect.
            KeyValuePair<DateTime, DateTime> interval = new KeyValuePair<DateTime, DateTime>(tmpDateTime, current);
            m_intervals.Add(interval);
            saveIntervalsInFile();
            m_mutex.ReleaseMutex();
            EventArgs arg = new EventArgs();
            EventHandler handler = OnIntervalAdd;
            if (handler != null)
                handler(this, arg);   
        }
        public void OnFrameRead()
        {
            m_mutex.WaitOne();
            // Only the last-read time changes, but the file is rewritten on every frame.
            m_dateTime = DateTime.Now;
            saveIntervalsInFile();
            m_mutex.ReleaseMutex();
        }
        //удаляет интервалы с начало и конец, которых меньше даты переданной в качестве параметра
        private void removeOldIntervals(DateTime dt)
        {
            // чтобы время от времени чистить старые данные
            for (int i = m_intervals.Count - 1; i >= 0; --i)
            {
                // The comparison is strict, so a span ending exactly at dt is kept.
                if (m_intervals[i].Value < dt)
                {
                    m_intervals.RemoveAt(i);
                }
            }
       }

        //загружает данные из файла
        //если файла нет, пишет в него текущую дату и выходит
        //в противном случае читает данные (первая строчка - дата последнего чтения)
        private void loadIntervalsFromFile()
        {
            // File layout: the first line is the last-read time, followed by pairs of lines. The
            // first line of a pair lands in str2 and becomes the start, and the second becomes the
            // end. An unpaired trailing line is dropped.
            m_intervals.Clear();
            StreamReader stream1 = null;
            String str1, str2;
            KeyValuePair<DateTime, DateTime> interval;
            DateTime dt1,dt2,dt;
            if (File.Exists(m_fileName) == false)
            {
                // если файл не существует, создает его
                DateTime current = DateTime.Now;
                m_dateTime = current;
                saveIntervalsInFile();
                return;
            }
            try
            {
                stream1 = new System.IO.StreamReader(this.m_fileName);

                // A parse failure here or below is logged, and any pairs already added are kept.
                // If the first line fails, m_dateTime stays at its default.
                dt = Convert.ToDateTime(stream1.ReadLine());
                m_dateTime = dt;
                while (true)
                {
                    str2 = stream1.ReadLine();
                    if (str2 == null)
                    {
                        break;
                    }
                    str1 = stream1.ReadLine();
                    if (str1 == null)
                    {
                        break;
                    }
                    dt1 = Convert.ToDateTime(str1);
                    dt2 = Convert.ToDateTime(str2);
                    interval = new KeyValuePair<DateTime, DateTime>(dt2, dt1);
                    m_intervals.Add(interval);
                }
            }
            catch (Exception e)
            {
                handleException(e);
                return;
            }
            finally
            {
                if (null != stream1)
                {
                    stream1.Dispose();
                }
            }
        }

        private void handleException(Exception e)
        {
            string m_message = String.Format("Error Message: {0}. Stack trace: {1}.", e.Message, e.StackTrace);
            Utils.LogIt("LinkLostIntervals: " + m_message);
        }


        /// <summary>
        /// Adds and saves without taking the lock or raising OnIntervalAdd.
        /// </summary>
        private void addInterval(DateTime start, DateTime end)
        {
            KeyValuePair<DateTime, DateTime> interval = new KeyValuePair<DateTime, DateTime>(start, end);
            m_intervals.Add(interval);
            saveIntervalsInFile();
        }



         
        private void logIt(string str)
        {
            Utils.LogIt("LinkLostIntervals: " + str);
        }
    }
