/*
 * Picks a WPF brush for a message-driven element from one of several three-entry key arrays,
 * indexed normal, accepted or alarm by the message state. A null message gives the normal key, and
 * accepted wins over alarmed. An alarmed message with a DbColor gets a generated gradient instead
 * of a resource, except for the tab, highlight-tab, text and alarm-count arrays. Generated
 * gradients are cached in a shared dictionary guarded by a lock.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using VehicleTracerCommon.Interfaces;

namespace VehicleTraceUI {
    public static class BrushSelector {
        /// <summary>
        /// Each array holds resource keys in NORMAL, ACCEPTED, ALARM order. GetBrush compares
        /// arrays by reference, so callers must pass these fields, not copies.
        /// </summary>
        public static readonly string[] PLATE_BRUSH = new string[] { "NormalPlateBrush", "AcceptedPlateBrush", "AlarmPlateBrush" };
        public static readonly string[] BRUSH = new string[] { "NormalBrush", "AcceptedBrush", "AlarmBrush" };
        public static readonly string[] BACK_BRUSH = new string[] { "NormalBackBrush", "AcceptedBackBrush", "AlarmBackBrush" };
        public static readonly string[] TEXT_BRUSH = new string[] { "NormalTextBrush", "AcceptedTextBrush", "AlarmTextBrush" };
        public static readonly string[] ALARM_COUNT_BRUSH = new string[] { "NormalTextBrush", "AlarmCountTextBrush", "AlarmTextBrush" };
        public static readonly string[] TAB_BRUSH = new string[] { "NormalTabBrush", "AcceptedTabBrush", "AlarmTabBrush" };
        public static readonly string[] HIGHLIGHT_TAB_BRUSH = new string[] { "HighlightNormalTabBrush", "HighlightAcceptedTabBrush", "HighlightAlarmTabBrush" };
        //
        const int NORMAL = 0;
        const int ACCEPTED = 1;
        const int ALARM = 2;
        //
        private static readonly Dictionary<string, LinearGradientBrush> _brushes = new Dictionary<string, LinearGradientBrush>();
        //
        public static Brush GetBrush(FrameworkElement control, IGuiMessage message, string[] brushes) {
            try {
                string brushKey = brushes[NORMAL];
                if (message != null) {
                    if (message.IsAccepted) {
                        brushKey = brushes[ACCEPTED];
                    } else if (message.IsAlarmed) {
                        if (message.DbColor != null && brushes!= HIGHLIGHT_TAB_BRUSH && brushes != TEXT_BRUSH && brushes != ALARM_COUNT_BRUSH && brushes != TAB_BRUSH) {
                            LinearGradientBrush brush;
                            lock(_brushes) {
                                int argb = (int)message.DbColor;
                                // The key joins database name and colour, so two databases sharing
                                // a colour get separate but equal brushes. Example: argb
                                // 0xFF336699 gives color1 with alpha 100 and color2 with alpha
                                // 255, both R 0x33 G 0x66 B 0x99. The 90-degree angle blends from
                                // the translucent top to the opaque bottom.
                                string key = string.Format("{0}-{1}",message.DBName,argb);
                                if(!_brushes.TryGetValue(key,out brush)) {
                                    var color = System.Drawing.Color.FromArgb(argb);
                                    var color1 = System.Windows.Media.Color.FromArgb(100, color.R, color.G, color.B);
                                    var color2 = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
                                    brush = new LinearGradientBrush(color1,color2,90);
                                    _brushes[key] = brush;
                                }
                            }
                            return brush;
                        }
                        brushKey = brushes[ALARM];
                    }
                }
                return control.TryFindResource(brushKey) as Brush;
            } catch {
                return null;
            }
        }
    }
}
