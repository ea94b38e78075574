/*
 * Holds a lazily created static SessionManager that maps integer handles to ArenaClient instances.
 * CreateSession builds the client, stores it under the next counter value and returns that handle,
 * so the first handle is 1. GetSession returns null for unknown handles. DeleteSession destroys a
 * client before dropping it from the map.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

    class SessionManager : IDisposable
    {
        //таблица сессий
        Dictionary<int, ArenaClient> m_sessionMap;
        int m_counter;
        //менеджер
        static SessionManager m_manager;

        //деструктор
        ~SessionManager()
        {

        }
        //метод создания сессии происходит взятие детектора запись в кэш
        public static unsafe int CreateSession(ICoreProvider* coreProvider,string ip, int tcpIpPort, int ftpPort, string login, string password, int requestInterval, string id)
        {
            //берем сущность детектора
            SessionManager manager = GetManager();
            //размер++
            manager.m_counter++;
            //кладем в таблицу кэша
            manager.m_sessionMap.Add(manager.m_counter, new ArenaClient(coreProvider,ip, tcpIpPort, ftpPort, login, password, requestInterval, id));
            return manager.m_counter;
        }

        
        public static ArenaClient  GetSession(int id)
        {
            if (m_manager == null)
            {
                m_manager = new SessionManager();
            }
            SessionManager manager = m_manager;
            if (manager.m_sessionMap.ContainsKey(id) == false)
            {
                return null;
            }
            return manager.m_sessionMap[id];
        }

        public static void DeleteSession(int id)
        {
                     if (m_manager == null)
            {
                m_manager = new SessionManager();
            }
            SessionManager manager = m_manager;
            if (manager.m_sessionMap.ContainsKey(id) == true)
            {
                //метод вызова деструктора
                manager.m_sessionMap[id].Destroy();
                manager.m_sessionMap.Remove(id);
            }

        }

        SessionManager()
        {
            m_sessionMap = new Dictionary<int, ArenaClient>();
            m_counter = 0;
        }
        //берет детектор
        static SessionManager GetManager()
        {
            if (m_manager == null)
            {
                m_manager = new SessionManager();
            }
            return m_manager;
        }
        /// <summary>
        /// Does nothing, so disposing the manager leaves every session running.
        /// </summary>
        protected virtual void Dispose(bool a)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    //конец
