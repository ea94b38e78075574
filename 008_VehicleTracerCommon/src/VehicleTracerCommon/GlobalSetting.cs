/*
 * Process-wide registry of settings objects, created on first access to Handle. Settings are filed
 * first by the generic type argument and then by string id, and every method locks the outer
 * dictionary while it reads or writes.
 */
using System;
using System.Collections.Generic;

namespace VehicleTracerCommon
{
    public class GlobalSetting
    {
        static GlobalSetting _handle;

        public static GlobalSetting Handle
        {
            get
            {
                if (_handle == null)
                {
                    _handle = new GlobalSetting();
                }
                return _handle;
            }
        }

        /// <summary>
        /// The outer key is typeof(T) from the call, not the runtime type of the object, so a value
        /// stored with SetSetting&lt;Detector&gt; is not found by GetSetting&lt;IDetector&gt;.
        /// </summary>
        Dictionary<Type, Dictionary<string, object>> _settings = new Dictionary<Type, Dictionary<string, object>>();

        protected GlobalSetting()
        {
        }

        #region Setting
        public void SetSetting<T>(string id, T objSetting)
        {
            lock (_settings)
            {
                Dictionary<string, object> typeSettings;
                _settings.TryGetValue(typeof(T), out typeSettings);
                if (typeSettings == null)
                {
                    typeSettings = new Dictionary<string, object>();
                    _settings[typeof(T)] = typeSettings;
                }
                // A later call with the same type and id replaces the earlier value.
                typeSettings[id] = objSetting;
            }
        }
                
        /// <summary>
        /// Returns default(T), which is null for reference types, when the type or id is not
        /// registered.
        /// </summary>
        public T GetSetting<T>(string id)
        {
            lock (_settings)
            {
                Dictionary<string, object> typeSettings;
                object objSetting;
                if (_settings.TryGetValue(typeof(T), out typeSettings) && typeSettings.TryGetValue(id, out objSetting))
                {
                    return (T)objSetting;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns a copy of the ids at call time, or null rather than an empty array when nothing
        /// was registered for T.
        /// </summary>
        public string[] GetIds<T>()
        {
            lock (_settings)
            {
                Dictionary<string, object> typeSettings;
                if (_settings.TryGetValue(typeof(T), out typeSettings) && typeSettings != null)
                {
                    string[] ids = new string[typeSettings.Keys.Count];
                    typeSettings.Keys.CopyTo(ids, 0);
                    return ids;
                }
            }
            return null;
        }
        #endregion
    }
}
