/*
 * Colors WinForms panels from a style given either as a Msg or as XML-deserialized settings.
 * StyleHelper reduces both sources to three colors, with -1 or a missing message parameter
 * selecting the defaults from IntellectConstants. SetStyle then paints the container background
 * with the base color and the foreground of its direct Label, GroupBox and CheckBox children with
 * the text color. The other color is exposed only through GetOtherColor.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DRAREREX.Misc
{
  ////////////////////////////////////////////////////////////////////
  /// Стили приложения
  ///////////////////////////////////////////////////////////////////
  public class Style
  {
    #region Const

    public const string CORE_STYLE_NAME = "Style";
    /// <summary>
    /// These names serve both as Msg parameter keys and as XML element names, so both sources use
    /// the same keys.
    /// </summary>
    public const string BASE_PANEL_COLOR  = "color_base_panel";
    public const string OTHER_PANEL_COLOR = "color_other_panel";
    public const string TEXT_COLOR = "text_color";

    #endregion Const

    /// <summary>
    /// Задать стиль всем элементам панели
    /// </summary>
    public static void SetStyle(Msg msg, ContainerControl panel)
    {
      var styleHelper = new StyleHelper(msg);
      setStyleOnContainerPanel(styleHelper, panel);

    }

    public static void SetStyle(StyleHelper styleHelper, ContainerControl panel)
    {
      setStyleOnContainerPanel(styleHelper, panel);

    }

    public static void SetStyle(StyleHelper styleHelper, Control[] controls)
    {
      // Each control is styled as its own container; controls must not be null.
      foreach (Control c in controls)
        setStyleOnContainerPanel(styleHelper, c);
    }

    public static void SetStyle(StyleXmlSetting xmlSettings,
                                ContainerControl panel)
    {
      var styleHelper = new StyleHelper(xmlSettings);
      setStyleOnContainerPanel(styleHelper, panel);
    }

    #region Private methods

    private static void setStyleOnContainerPanel(StyleHelper styleHelper,
                                                 Control panel)
    {
      panel.BackColor = styleHelper.GetBaseColor();

      // Only direct children are styled, so controls nested inside a GroupBox or Panel keep their
      // colors, as do buttons, text boxes and other control types.
      foreach (Control c in panel.Controls)
      {
        if ((c is Label) || (c is GroupBox) || (c is CheckBox))
        {
          c.ForeColor = styleHelper.GetTextColor();
        }
      }
    }

    #endregion Private methods

    #region Nested classes

    public class StyleXmlSetting
    {
      /// <summary>
      /// An element missing from the XML leaves its field at 0, which counts as set and maps to
      /// black; only -1 selects the default.
      /// </summary>
      [XmlElement(BASE_PANEL_COLOR)]
      public int CORE_BASE_COLOR;
      [XmlElement(OTHER_PANEL_COLOR)]
      public int CORE_OTHER_COLOR;
      [XmlElement(TEXT_COLOR)]
      public int CORE__TEXTCOLOR;

    } // StyleXmlSetting


    /// <summary>
    /// Resolves the three colors once, at construction; the getters only return them.
    /// </summary>
    public class StyleHelper
    {
      #region Const

      // цвет фона задать невозможно
      private const int INVALID_VALUE_COLOR = -1;

      #endregion

      #region Private members

      private Color _baseColor;
      private Color _otherColor;
      private Color _textColor;

      #endregion Private members

      public StyleHelper(Msg msg)
      {
        // цвет фона формы
        int baseColor = msg.IsExists(BASE_PANEL_COLOR) ? msg.GetParamAsInt32(BASE_PANEL_COLOR) : INVALID_VALUE_COLOR;

        // цвет фона грида
        int otherColor = msg.IsExists(OTHER_PANEL_COLOR) ? msg.GetParamAsInt32(OTHER_PANEL_COLOR) : INVALID_VALUE_COLOR;

        // цвет текста
        int textColor = msg.IsExists(TEXT_COLOR) ? msg.GetParamAsInt32(TEXT_COLOR) : INVALID_VALUE_COLOR;

        initColors(baseColor, otherColor, textColor);
      }

      public StyleHelper(StyleXmlSetting xmlSettings)
      {
        // A null settings object means all three defaults.
        if (xmlSettings != null)
        {
          initColors(xmlSettings.CORE_BASE_COLOR, xmlSettings.CORE_OTHER_COLOR, xmlSettings.CORE__TEXTCOLOR);
        }
        else
          initColors(INVALID_VALUE_COLOR, INVALID_VALUE_COLOR, INVALID_VALUE_COLOR);
      }

      #region private methods

      private void initColors(int baseColor, int otherColor, int textColor)
      {
        // Example: a base color of 255 becomes pure red, while -1 gives DefaultPanelColor.
        _baseColor = isValidColor(baseColor) ? convertColorFromInt(baseColor) : IntellectConstants.DefaultPanelColor;
        _otherColor = isValidColor(otherColor) ? convertColorFromInt(otherColor) : IntellectConstants.DefaultBkColor;
        _textColor = isValidColor(textColor) ? convertColorFromInt(textColor) : IntellectConstants.DefaultTextColor;
      }

      private static bool isValidColor(int color)
      {
        return color != INVALID_VALUE_COLOR;
      }

      #endregion

      #region public methods

      public Color GetBaseColor()
      {
        return _baseColor;
      }

      public Color GetOtherColor()
      {
        return _otherColor;
      }

      public Color GetTextColor()
      {
        return _textColor;
      }

      #endregion

      private Color convertColorFromInt(int color)
      {
        // FromWin32 reads the value as a Windows COLORREF: red from the low byte, green from the
        // next and blue from the third.
        return ColorTranslator.FromWin32(color);
      }

    } // StyleHelper


    #endregion Nested classes
  }
}
