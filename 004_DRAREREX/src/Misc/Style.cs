/*
 * Applies a colour scheme to WinForms containers. StyleHelper turns three integer colours into
 * Color values, falling back to IntellectConstants defaults. The integers come either from a Msg's
 * parameters or from an XML-mapped StyleXmlSetting. SetStyle paints each container's background
 * and sets the text colour of its direct Label, GroupBox and CheckBox children.
 */
namespace DRAREREX.Misc
{
    using System.Windows.Forms;
    using Drawing = System.Drawing;
    using DRAREREX.Misc;
    using System.Drawing;
    using XmlElementAttribute = System.Xml.Serialization.XmlElementAttribute;

    public class Style
    {
        #region public const
        public const string CORE_STYLE_NAME = @"Style";

        public const string BASE_PANEL_COLOR = @"color_base_panel";

        public const string OTHER_PANEL_COLOR = @"color_other_panel";

        public const string TEXT_COLOR = @"text_color";
        #endregion public const

        #region public methides

        public static void SetStyle(Msg msg, ContainerControl panel)
        {
            StyleHelper styleHelper = new StyleHelper(msg);
            setStyleOnContainerPanel(styleHelper, panel);
        }

        public static void SetStyle(StyleHelper styleHelper, ContainerControl panel)
        {
            setStyleOnContainerPanel(styleHelper, panel);
        }

        public static void SetStyle(StyleHelper styleHelper, Control[] controls)
        {
            foreach (var control in controls)
            {
                setStyleOnContainerPanel(styleHelper, control);
            }
        }

        public static void SetStyle(StyleXmlSetting xmlSettings, ContainerControl panel)
        {
            StyleHelper styleHelper = new StyleHelper(xmlSettings);
            setStyleOnContainerPanel(styleHelper, panel);
        }

        /// <summary>
        /// Only direct children are recoloured. Controls nested inside a group box or panel keep
        /// their colours.
        /// </summary>
        private static void setStyleOnContainerPanel(StyleHelper styleHelper, Control panel)
        {
            panel.BackColor = styleHelper.GetBaseColor();
            foreach (Control control in panel.Controls)
            {
                if (control is Label || control is GroupBox || control is CheckBox)
                {
                    control.ForeColor = styleHelper.GetTextColor();
                }
            }
        }
        #endregion public methides


        /// <summary>
        /// XmlSerializer maps the elements color_base_panel, color_other_panel and text_color onto
        /// these fields. An element missing from the XML leaves its field at 0, which counts as a
        /// supplied colour (black) rather than a missing one.
        /// </summary>
        public class StyleXmlSetting
        {
            [XmlElement(BASE_PANEL_COLOR)]
            public int CORE_BASE_COLOR;
            [XmlElement(OTHER_PANEL_COLOR)]
            public int CORE_OTHER_COLOR;
            [XmlElement(TEXT_COLOR)]
            public int CORE__TEXTCOLOR;

        }
        public class StyleHelper
        {
            /// <summary>
            /// -1 marks a colour as not supplied. Any other value, including 0, is converted.
            /// </summary>
            private const int INVALID_VALUE_COLOR = -1;
            Drawing.Color _baseColor;
            Drawing.Color _otherColor;
            Drawing.Color _textColor;
            public StyleHelper(Msg msg)
            {
                // Absent parameters become -1, so initColors falls back to the defaults for them.
                int coreBaseColor = msg.IsExists(BASE_PANEL_COLOR) ? msg.GetParamAsInt32(BASE_PANEL_COLOR) : INVALID_VALUE_COLOR;
                int coreOtherColor = msg.IsExists(OTHER_PANEL_COLOR) ? msg.GetParamAsInt32(OTHER_PANEL_COLOR) : INVALID_VALUE_COLOR;
                int coreTextColor = msg.IsExists(TEXT_COLOR) ? msg.GetParamAsInt32(TEXT_COLOR) : INVALID_VALUE_COLOR;
                initColors(coreBaseColor, coreOtherColor, coreTextColor);
            }

            public StyleHelper(StyleXmlSetting xmlSettings)
            {
                if (xmlSettings != null)
                {
                    initColors(xmlSettings.CORE_BASE_COLOR, xmlSettings.CORE_OTHER_COLOR, xmlSettings.CORE__TEXTCOLOR);
                }
                else
                {
                    // A null setting yields the complete default scheme.
                    initColors(INVALID_VALUE_COLOR, INVALID_VALUE_COLOR, INVALID_VALUE_COLOR);
                }
            }

            private void initColors(int baseColor, int otherColor, int textColor)
            {
                // Each colour falls back on its own: base to DefaultPanelColor, other to
                // DefaultBkColor and text to DefaultTextColor.
                _baseColor = isValidColor(baseColor) ? convertColorFromInt(baseColor) : IntellectConstants.DefaultPanelColor;
                _otherColor = isValidColor(otherColor) ? convertColorFromInt(otherColor) : IntellectConstants.DefaultBkColor;
                _textColor = isValidColor(textColor) ? convertColorFromInt(textColor) : IntellectConstants.DefaultTextColor;
            }

            private static bool isValidColor(int color)
            {
                return color != INVALID_VALUE_COLOR;
            }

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

            private Color convertColorFromInt(int color)
            {
                // Win32 colours are laid out as 0x00BBGGRR, so 0x0000FF gives red and 0xFF0000
                // gives blue.
                return Drawing.ColorTranslator.FromWin32(color);
            }
        }
    }
}
