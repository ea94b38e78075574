namespace DRAREREX.Misc
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Constants declared by intellect
    /// </summary>
    public static class IntellectConstants
    {
        #region Common

        /// <summary>
        /// Установка параметров конфигурации (при установке продукта)
        /// </summary>
        public const string SETUP_MESSAGE = "SETUP";

        public const string DELETE_MESSAGE = "DELETE";

        public const string ACTIVATE_MESSAGE = "ACTIVATE";

        public const string DEACTIVATE_MESSAGE = "DEACTIVATE";

        #endregion

        #region Setup Procedure

        /// <summary>
        /// Координата X в параметрах конфигурации PANE (при установке продукта)
        /// </summary>
        public const string GUI_SETUP_LEFT = "x";

        /// <summary>
        /// Координата Y в параметрах конфигурации PANE (при установке продукта)
        /// </summary>
        public const string GUI_SETUP_TOP = "y";

        /// <summary>
        /// Ширина в параметрах конфигурации PANE (при установке продукта)
        /// </summary>
        public const string GUI_SETUP_WIDTH = "w";

        /// <summary>
        /// Высота в параметрах конфигурации PANE (при установке продукта)
        /// </summary>
        public const string GUI_SETUP_HEIGHT = "h";

        /// <summary>
        /// Designate visibility of PANE (value='yes' - PANE will be visible)
        /// </summary>
        public const string GUI_SETUP_DISPLAY = "display";

        /// <summary>
        /// Designate possibility to move PANE (value='yes' - PANE will be always on top of any active windows)
        /// </summary>
        public const string GUI_SETUP_MOVABLE = "allowed_move";

        /// <summary>
        /// Name Param for send in setup message
        /// </summary>
        public const string NAME_PARAM = "name";

        /// <summary>
        /// Отображение, SHOW в параметрах конфигурации MSG
        /// </summary>
        public const string GUI_SETUP_SHOW = "show";

        // Этот параметр передается модулю при регистрации на CORE
        /// <summary>
        /// Name Param for send in setup message
        /// </summary>
        public const string SLAVE_PARAM = "parent_id";

        /// <summary>
        /// Key name of core IP in drarerex.reg
        /// </summary>
        public const string CORE_IP_ADDRESS = @"Core IP Address";

        /// <summary>
        /// Value for default IP which is written on registration
        /// </summary>
        public const string DEFAULT_IP = @"127.0.0.1";

        #endregion

        #region Debug
        public const string DEBUG_ROOT = @"Debug";

        public const string DEBUG_MODE = @"DebugLevel";

        public const string NO_DEBUG = @"0";
        public const string DEBUG_1 = @"1";
        public const string DEBUG_2 = @"2";
        public const string DEBUG_3 = @"3";
        public const string DEBUG_4 = @"4";

        public const string DEBUG_LOG_SIZE = @"DebugSize";

        /// <summary>
        /// A registry value that reads as empty is not cached, so it is fetched again on each
        /// access.
        /// </summary>
        private static string _debugModeValue = null;
        public static string DebugModeValue
        {
            get
            {
                if (string.IsNullOrEmpty(_debugModeValue))
                {
                    // Defaults to "0" (no debug) when the registry has no value.
                    _debugModeValue = DRAREREXRegInfo.GetValue(DEBUG_ROOT, DEBUG_MODE, IntellectConstants.NO_DEBUG);
                }
                return _debugModeValue;
            }
        }

        /// <summary>
        /// Core IP Address
        /// </summary>
        public static string CoreIpAddress => _coreIp.Value;
        /// <summary>
        /// Thread-safe lazy, so the registry is read once per process; later changes are not seen
        /// until restart.
        /// </summary>
        private static Lazy<string> _coreIp = 
            new Lazy<string>(() => DRAREREXRegInfo.GetValue(CORE_IP_ADDRESS, DEFAULT_IP), true);

        public static int DebugLogSize
        {
            get
            {
                int logSize;
                // A non-numeric registry value counts as size 0.
                if (!int.TryParse(_debugLogSize.Value, out logSize))
                {
                    return 0;
                }

                return logSize;
            }
        }
        /// <summary>
        /// Read once, thread-safe, defaulting to "0".
        /// </summary>
        private static Lazy<string> _debugLogSize =
            new Lazy<string>(() =>  DRAREREXRegInfo.GetValue(DEBUG_ROOT, DEBUG_LOG_SIZE, @"0"), true);
        #endregion

        #region public Style const
        /// <summary>
        /// Used by Style when no valid base colour is supplied.
        /// </summary>
        public static Color DefaultPanelColor => Color.FromArgb(0xCE, 0xCE, 0xFF);

        /// <summary>
        /// Fallback for the "other" panel colour in Style.
        /// </summary>
        public static Color DefaultBkColor => Color.FromArgb(0x85, 0x83, 0xA9);

        /// <summary>
        /// Стиль для всех форм: чёрный
        /// </summary>
        public static Color DefaultTextColor => Color.Black;

        #endregion
    }
}
