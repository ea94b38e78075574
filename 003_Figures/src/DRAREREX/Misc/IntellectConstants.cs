/*
 * Holds shared message and parameter names, setting names with their defaults, and the fallback
 * colors that Style.StyleHelper uses. The core IP address and debug log size are read through
 * DRAREREXRegInfo once, on first access, via thread-safe Lazy values, and then kept for the life
 * of the process. The debug mode value is cached in a plain field instead.
 */
using System;
using System.Drawing;

namespace DRAREREX.Misc
{
  public static class IntellectConstants
  {
    public const string SETUP_MESSAGE = "SETUP";
    public const string DELETE_MESSAGE = "DELETE";
    public const string ACTIVATE_MESSAGE = "ACTIVATE";
    public const string DEACTIVATE_MESSAGE = "DEACTIVATE";

    public const string GUI_SETUP_LEFT = "x";
    public const string GUI_SETUP_TOP = "y";
    public const string GUI_SETUP_WIDTH = "w";
    public const string GUI_SETUP_HEIGHT = "h";
    public const string GUI_SETUP_DISPLAY = "display";
    public const string GUI_SETUP_MOVABLE = "allowed_move";
    public const string NAME_PARAM = "name";
    public const string GUI_SETUP_SHOW = "show";
    public const string SLAVE_PARAM = "parent_id";

    public const string CORE_IP_ADDRESS = "Core IP Address";
    public const string DEFAULT_IP = "127.0.0.1";
    public const string DEBUG_ROOT = "Debug";
    public const string DEBUG_MODE = "DebugLevel";
    public const string NO_DEBUG = "0";
    public const string DEBUG_1 = "1";
    public const string DEBUG_2 = "2";
    public const string DEBUG_3 = "3";
    public const string DEBUG_4 = "4";

    public const string DEBUG_LOG_SIZE = "DebugSize";

    private static System.Lazy<string> _coreIp = new Lazy<string>(() => { return DRAREREXRegInfo.GetValue(CORE_IP_ADDRESS, DEFAULT_IP); }, true);
    private static System.Lazy<string> _debugLogSize = new Lazy<string>(() => { return DRAREREXRegInfo.GetValue(DEBUG_ROOT, DEBUG_LOG_SIZE, "0"); }, true);
    private static string _debugModeValue;

    public static string DebugModeValue
    {
      get
      {
        // Fetched again whenever the cached value is null or empty, with NO_DEBUG passed as the
        // default.
        if (string.IsNullOrEmpty(_debugModeValue))
          _debugModeValue = DRAREREXRegInfo.GetValue(DEBUG_ROOT, DEBUG_MODE, NO_DEBUG);

        return _debugModeValue;
      }
    }

    public static string CoreIpAddress
    {
      get { return _coreIp.Value; }
    }

    public static int DebugLogSize
    {
      get
      {
        int result;

        // A stored value that isn't an integer, such as "abc", yields 0; "1024" yields 1024.
        if (!int.TryParse(_debugLogSize.Value, out result))
          return 0;

        return result;
      }
    }

    #region Colors

    public static Color DefaultPanelColor
    {
      // Each read returns a fresh opaque color; StyleHelper uses it when the base panel color is
      // unset, as it uses DefaultBkColor and DefaultTextColor for the other two.
      get { return Color.FromArgb(206, 206, 255); }
    }

    public static Color DefaultBkColor
    {
      get { return Color.FromArgb(133, 131, 169); }
    }

    public static Color DefaultTextColor
    {
      get { return Color.Black; }
    }

    #endregion Colors
  }
}
