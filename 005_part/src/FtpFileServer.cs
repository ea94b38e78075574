/*
 * Downloads image files from an FTP server for the time spans kept in a shared LinkLostIntervals.
 * A background thread wakes every second and reads the intervals. It lists each day's "yyyy/MM/dd"
 * directory and keeps file names shaped like hh_mm_ss_ff.jpg whose time falls inside an interval.
 * It then fetches those files one at a time into m_buf. A new file is fetched only after m_buf has
 * gone back to null, so m_buf works as a single hand-off slot, and m_mutex keeps the buffer, its
 * length, the counter and the file time consistent. Once a batch is fully fetched, or nothing
 * matched, intervals ending up to one second after the batch's latest end are trimmed. m_stop
 * makes the worker unwind by throwing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;

    partial class FtpFileServer :IDisposable
    {
        private Uri m_serverUri;
        private NetworkCredential m_networkCredential;
        private Thread m_thread;
        private bool m_stop;
        private bool m_updateIntervals;
        /// <summary>
        /// Holds the bytes of the last downloaded file. Null means the slot is free; downloadFiles
        /// waits for null before fetching the next file.
        /// </summary>
        private byte[] m_buf;
        private int m_bufLength;
        private System.Threading.Mutex m_mutex;
        /// <summary>
        /// Counts files handed over in the current batch; m_total holds the batch size that
        /// downloadFiles sets.
        /// </summary>
        private int m_current;
        private int m_total;
        /// <summary>
        /// Typed as ValueType so it can hold a boxed value or null; it is cleared to null on stop.
        /// </summary>
        private ValueType m_fileDate;
        private bool m_isIntervalsUpdate;
        private LinkLostIntervals m_linkLostIntervals;

        public FtpFileServer(string ipAddress, int port, string login, string pass, LinkLostIntervals linkLostIntervals)
        {
            m_linkLostIntervals = linkLostIntervals;
            string strServerUri = String.Format("ftp://{0}:{1}/", ipAddress, port);
   
            m_serverUri = new Uri(strServerUri);
            //проверка схемы
            if (Uri.CheckSchemeName(Uri.UriSchemeFtp) == true)
            {
                m_networkCredential = new NetworkCredential(login, pass);
                Thread thread = new Thread(new ThreadStart(this.threadFunc));
                m_thread = thread;
                thread.Start();
                // The handler only raises m_isIntervalsUpdate; threadFunc clears that flag at the
                // start of every pass.
                m_linkLostIntervals.OnIntervalAdd += this.onAddNewInterval;
                m_isIntervalsUpdate = false;
                m_stop = false;
                m_buf = null;
                m_bufLength = 0;
                m_mutex = new System.Threading.Mutex();
                m_current = 0;
                m_total = 0;
                m_fileDate = null;
            }
        }

        ~FtpFileServer()
        {
            Destroy();
        }
        void onAddNewInterval(object sender, EventArgs args)
        {
            m_isIntervalsUpdate = true;
        }


        /// <summary>
        /// Returns the latest end (Value) among the intervals. It starts from a floor value in year
        /// 1, so any real end replaces it, and an empty list returns that floor.
        /// </summary>
        private DateTime getMaxDate(List<KeyValuePair<DateTime, DateTime>> listIntervals)
        {
            DateTime dt = new DateTime(1, 1, 1, 1, 1, 1);
            foreach (KeyValuePair<DateTime, DateTime> interval in listIntervals)
            {
                DateTime tmp;
                tmp = interval.Value;
                if (dt < tmp)
                {
                    dt = interval.Value;
                }
            }
            return dt;
        }

        private void threadFunc()
        {
            while (m_stop == false)
            {
                List<DateTime> dateRange;
                DateTime maxDate;
                List<string> fileNames;
                // Sleeps before every pass, including the first, so each continue below also waits
                // one second.
                Thread.Sleep(1000);
                m_isIntervalsUpdate = false;
                List<KeyValuePair<DateTime, DateTime>> listIntervals = m_linkLostIntervals.GetIntervals();
                
              
                
                if (null == listIntervals)
                {
                    continue;
                }
                if (listIntervals.Count == 0)
                {
                    continue;
                }
                // The latest end is taken before downloading. Intervals added during the download
                // that end later than maxDate plus one second therefore survive the trim below.
                maxDate = getMaxDate(listIntervals);
                //предварительный просчет даты
                dateRange = getDayList(listIntervals);
                
              
                

                if (null == dateRange)
                {
                    continue;
                }
                if (0 == dateRange.Count)
                {
                    continue;
                }
                try
                {
                    // Network errors here, or the bare Exception thrown on stop, skip straight to
                    // the catch, and no interval is trimmed on that pass.
                    fileNames = getFileList(dateRange, listIntervals);
                    if (fileNames.Count != 0)
                    {
                        logIt(String.Format("Число файлов {0}", fileNames.Count));
                        foreach (string strFileName in fileNames)
                        {
                            logIt(strFileName);
                        }

                    }

                    if ((null != fileNames) && (0 != fileNames.Count))
                    {
                        
                        // downloadFiles returns normally only after it has removed every path, so
                        // reaching the next line means the whole batch was fetched.
                        downloadFiles(fileNames);
                        if (0 == fileNames.Count)
                        {
                            // Example: with maxDate at 12:00:00, dt is 12:00:01. Intervals ending
                            // before 12:00:01 are dropped, and an interval spanning 12:00:01 is
                            // cut to start there.
                            DateTime dt = maxDate.AddSeconds(1);
                    
                            // убираем все интервалы полностью меньше чем dt
                            
                            m_linkLostIntervals.RemoveAndResizeIntervalLessThan(dt);
                        }
                        
                    }
                    else
                    {
                        logIt("Нет файлов для загрузки");
                        // The same trim applies when nothing matched, since every listed day was
                        // checked and no file fell inside the intervals.
                        DateTime dt = maxDate.AddSeconds(1);
                        // удаляем все интервалы полностью меньше данной,
                        // подразумевается что мы смотрели все файлы из списка и ничего не нашли
                        m_linkLostIntervals.RemoveAndResizeIntervalLessThan(dt);
                    }
                }
                catch (Exception exc)
                {
                    // All failures are only logged and the loop goes on; a stop request ends it at
                    // the next check of m_stop.
                    string excMessage = exc.Message;
                    Utils.LogIt("Ftp: " + excMessage);
                }
                // цикл пока поток не будет остановлен
            }
        }

        List<string> getFileList(List<DateTime> listOfDay, List<KeyValuePair<DateTime, DateTime>> listIntervals)
        {
            List<string> listOfFileName = new List<string>();

            // пройтись по списку дат, для каждой даты получить список файлов
            // проверить попадает файлов в диапазон
            // получить полные пути к файлам
            // добавить в итоговый список
            foreach (DateTime dt in listOfDay)
            {
                // A stop request is raised as a bare Exception that unwinds to the catch in
                // threadFunc.
                if (m_stop == true)
                {
                    throw new Exception();
                }
          
                List<string> fileNames = new List<string>();

                // Builds a relative directory with zero-padded month and day, "yyyy/MM/dd",
                // matching the layout expected on the server.
                string directoryName = String.Format("{0:yyyy}/{0:MM}/{0:dd}", dt);
                try
                {
                    getFileNamesFromDirectory(directoryName, fileNames);
                }
                catch (WebException e)
                {
                    // A day with no folder on the server has no files; other failures still abort the pass.
                    FtpWebResponse errResponse = e.Response as FtpWebResponse;
                    if (null == errResponse || errResponse.StatusCode != FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        throw;
                    }
                    fileNames.Clear();
                }

                // The day's date is passed along because the file names carry only the time of
                // day.
                List<string> retList = getFullPathToFile(fileNames, dt, listIntervals);
                listOfFileName.AddRange(retList);
            }
            //сортировка для того чтобы первым загружались данные за последние сутки
            listOfFileName.Sort();
            return listOfFileName;
        }

        /// <summary>
        /// Keeps names of exactly the pattern hh_mm_ss_ff.jpg whose time on day dt lies inside an
        /// interval. For example, "13_05_09_42.jpg" gives hour 13, minute 5 and second 9. A short
        /// name, non-digits or an impossible time throws, and the empty catch then skips that file.
        /// </summary>
        private List<string> getFullPathToFile(List<string> listFileName, DateTime dt, List<KeyValuePair<DateTime, DateTime>> listIntervals)
        {
            // getFileList always passes a list, so this throw guards only direct misuse.
            if (null == listFileName)
            {
                throw new ArgumentNullException();
            }
            List<string> retList = new List<string>();
            foreach (string fileName in listFileName)
            {
                if (null == fileName)
                {
                    continue;
                }
                //отделение чисел от файла

                try
                {
                    // выделяем из имени файла числа
                    int hour = Convert.ToInt32(fileName.Substring(0, 2));
                    if ('_' != fileName[2])
                    {
                        continue;
                    }
                    int minute = Convert.ToInt32(fileName.Substring(3, 2));
                    if ('_' != fileName[5])
                    {
                        continue;
                    }
                    int second = Convert.ToInt32(fileName.Substring(6, 2));
                    if ('_' != fileName[8])
                    {
                        continue;
                    }
                    // The two-digit fraction is parsed only to check that it is numeric; the
                    // interval test works to whole seconds.
                    int millisecond = Convert.ToInt32(fileName.Substring(9, 2));
                    // Only the four characters after the fraction are compared, so any text after
                    // ".jpg" does not stop the match.
                    if (".jpg" != fileName.Substring(11, 4))
                    {
                        continue;
                    }
                    
                    
                    //если входит в интервал
                    
                    if (this.inIntervals(listIntervals, dt.Year, dt.Month, dt.Day, hour, minute, second) == true)
                    {
                        //добавляем путь
                        retList.Add(String.Format("{0:yyyy}/{0:MM}/{0:dd}/{1}", dt, fileName));
                    }
                    
                }
                catch (Exception )
                { }
            }
  
            return retList;
        }


        /// <summary>
        /// Downloads one relative path into a fresh 512000-byte buffer, reading byte by byte. A
        /// file of exactly 512000 bytes fits, because the size check runs only when one more byte
        /// arrives. Every failure is logged and rethrown.
        /// </summary>
        private void getFile(string path)
        {
            Stream responseStream = null;
            //генерим путь
            if (String.IsNullOrEmpty(path) == true)
            {
                throw new ArgumentException();
            }
            // OriginalString already ends with "/", so the relative path is simply appended.
            string pathReq = String.Format("{0}{1}", m_serverUri.OriginalString, path);
            
            FtpWebRequest request=(FtpWebRequest)WebRequest.Create(pathReq);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            //добавить логин пароль
            request.Credentials = m_networkCredential;
            // FtpWebRequest timeouts are in milliseconds, so both limits are two minutes.
            request.Timeout = m_TIMEOUT; 
            request.ReadWriteTimeout = m_TIMEOUT;
            // A null proxy sends the request straight to the server.
            request.Proxy = null;

            FtpWebResponse response = null;
            try
            {
                response = (FtpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                string str = String.Format("getFile: {0} {1}", e.Message, e.Status);
                Utils.LogIt("Ftp: " + str);
                throw;
            }
            catch (InvalidOperationException e)
            {
                string str = String.Format("getFile: {0}", e.Message);
                Utils.LogIt("Ftp: " + str);
                throw;
            }
         
            try
            {

                responseStream = response.GetResponseStream();
            }
            catch (InvalidOperationException e)
            {
                string str = String.Format("getFile: {0}", e.Message);
                Utils.LogIt("Ftp: " + str);
                response.Close();
                throw;
            }
            int offset = 0;

            byte[] tmp_buf = new byte[512000];
            try
            {
                int value;
                while (responseStream.CanRead && (value = responseStream.ReadByte()) != -1)
                {
                    if (offset >= tmp_buf.Length)
                    {
                        throw new InvalidDataException(String.Format("Размер файла превышает {0} байт", tmp_buf.Length));
                    }
                    tmp_buf[offset] = (byte)value;
                    offset += 1;
                }
            }
            catch (Exception e)
            {
                string str = String.Format("getFile: {0}", e.Message);
                Utils.LogIt("Ftp: " + str);
                response.Close();
                throw;
            }
            // Buffer, length, counter and the file's time are published together under the lock,
            // so a reader holding m_mutex sees them as one consistent set.
            m_mutex.WaitOne();
               //увеличиваем число обработанное число файлов
               m_current += 1;
               m_buf = tmp_buf;
               m_bufLength = offset;
               // сохраняем интервал считанного файла
               UpdateLastFileDateTime(path);
               //если мы должны конца работы
               if (m_stop == true)
               {
                   m_buf = null;
                   m_fileDate = null;
                   m_bufLength = 0;
                   m_current = 0;
               }
            m_mutex.ReleaseMutex();
            if (m_stop==true)
            {
                 throw new Exception();
            }
            responseStream.Close();
            response.Close();
        }
        //находит файл попадает ли он по дате и времени в один из интервалов того что считывали
        bool inIntervals(List<KeyValuePair<DateTime, DateTime>> listIntervals, int year, int month, int day, int hour, int minute, int second)
        {
            DateTime dt1 = new DateTime(year, month, day, hour, minute, second);
            foreach (KeyValuePair< DateTime, DateTime> interval in listIntervals)
            {
                DateTime dt2;
                if (interval.Key <= dt1)
                {
                    dt2 = interval.Value;
                    if (dt1 <= dt2)
                    {
                        return true;

                    }
                }
            }
            return false;


        }


        //читает имена файлов из директории
        private void getFileNamesFromDirectory(string directoryName, List<string> fileNames)
        {


            if (String.IsNullOrEmpty(directoryName) == true || null == fileNames)
            {
                throw new ArgumentException();
            }
            // The caller's list is emptied first, so afterwards it holds only this directory's
            // names.
            fileNames.Clear();
            string strResponceFile;
            StreamReader stReader = getListDirectoryDetails(directoryName);

            if (null == stReader)
            {
                throw new Exception();
            }
            //считываем по линии
            do
            {
                strResponceFile = stReader.ReadLine();
                if (null != strResponceFile)
                {
                    //первый фильтр из ответов отбирать только файлы
                    if (strResponceFile[0] == '-')
                    {
                        int index = strResponceFile.LastIndexOf(' ');
                       //засовываем имя файла в список в качестве параметра это строчка и ссылка на змнсок
                        fileNames.Add(strResponceFile.Substring(index + 1, strResponceFile.Length - index - 1));
                    }
                }

            }
            while (strResponceFile != null);

                        stReader.Close();

            string str = "Считаны все файлы";
            Utils.LogIt("Ftp: " + str);
        }


        /// <summary>
        /// An empty path lists the server root. Otherwise a trailing slash is added so the path is
        /// treated as a directory. The returned reader wraps the response stream, and the caller
        /// must close it, as getFileNamesFromDirectory does.
        /// </summary>
        private StreamReader getListDirectoryDetails(string path)
        {
            FtpWebRequest request;
            if (String.IsNullOrEmpty(path) == true)
            {
                request = (FtpWebRequest)WebRequest.Create(m_serverUri);
            }
            else
            {
                string pathReq = String.Format("{0}{1}/", m_serverUri.OriginalString, path);
                request = (FtpWebRequest)WebRequest.Create(pathReq);

            }
            request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            //добавить логин пароль
            request.Credentials = m_networkCredential;
            request.Timeout = m_TIMEOUT;
            request.ReadWriteTimeout = m_TIMEOUT;
            request.Proxy = null;
            FtpWebResponse response=null;

            try
            {
                response = (FtpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                string str = String.Format("getListDirectoryDetails: Message:{0} Status:{1} ServerUri:{2}", e.Message, e.Status, m_serverUri);
                Utils.LogIt("Ftp: " + str);
                throw;
            }
            catch (InvalidOperationException e)
            {
                string str = String.Format("getListDirectoryDetails: Message:{0} ServerUri:{1}", e.Message, m_serverUri);
                Utils.LogIt("Ftp: " + str);
                throw;
            }
            Stream responseStream = null;
            try
            {

                responseStream = response.GetResponseStream();
            }
            catch (InvalidOperationException e)
            {

                string str = String.Format("getListDirectoryDetails: Message:{0} ServerUri:{1}", e.Message, m_serverUri);
                Utils.LogIt("Ftp: " + str);
                response.Close();
                throw;
            }

            StreamReader streamReader = new StreamReader(responseStream);

            return streamReader;


        }


        //загружает все файлы которые есть в массиве
        private void downloadFiles(List<string> listOfFile)
        {
            m_total = listOfFile.Count;
            m_current = 0;
            while (listOfFile.Count > 0)
            {
                if (m_stop == true)
                {
                    throw new Exception();
                }

                //проверка на не null m_buf перед загрузкой
                // по мере считывания m_buf освобождается    
                if (null != m_buf)
                {
                    // Polls every 100 ms until m_buf is null again, so no file overwrites a buffer
                    // that has not been taken yet.
                    do
                    {
                        Thread.Sleep(100);
                    }
                    while (null != m_buf);
                }
                // Stop is checked again after the wait, since the wait may have been long.
                if (m_stop == true)
                {
                    throw new Exception();
                }
                getFile(listOfFile[0]);
                string str = String.Format("Файл загружен с ftp сервера: {0}", listOfFile[0]);
                Utils.LogIt("Ftp: " + str);
                listOfFile.RemoveAt(0);
            }
        }

        /// <summary>
        /// Compares calendar days only, ignoring the time of day.
        /// </summary>
        private bool isEqualDate(DateTime dt1, DateTime dt2)
        {
            if (dt1.Year == dt2.Year && dt1.Month == dt2.Month && dt1.Day == dt2.Day)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// A day-level "less or equal" that checks year, then month, then day. For example, an
        /// earlier month returns true whatever the day is.
        /// </summary>
        private bool lessOrEqualDate(DateTime dt1, DateTime dt2)
        {
            if (dt1.Year > dt2.Year)
            {
                return false;
            }
            if (dt1.Year < dt2.Year)
            {
                return true;
            }
            if (dt1.Month > dt2.Month)
            {
                return false;
            }
            if (dt1.Month < dt2.Month)
            {
                return true;
            }
            if (dt1.Day > dt2.Day)
            {
                return false;
            }
            return true;
        }
        
        private void logIt(string str)
        {
            Utils.LogIt("Ftp: " + str);
        }
        /// <summary>
        /// Only the true path does work. The finalizer calls Destroy directly rather than going
        /// through here.
        /// </summary>
        protected virtual void Dispose(bool a)
        {
            if (a == true)
            {
                Destroy();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private static int m_TIMEOUT = 120000;
    }
