/*
 * Tab item whose tab, text and alarm-count brushes and bell image are read-only dependency
 * properties. updateBrushes recomputes them from the IGuiMessage in its DataContext. Recalculation
 * runs at construction, on selection and unselection, on mouse enter and leave, and on a
 * DataContext change. Setting IsColored to false makes updateBrushes treat the message as null,
 * which gives normal brushes. The alarm count text and its visibility are pushed in through the
 * write-only IntAlarmsCount setter.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using VehicleTracerCommon.Interfaces;

namespace VehicleTraceUI {
    public class CustomTabItem: TabItem {
        /// <summary>
        /// Bindings can only read this property; only this class can write it, through the private
        /// key.
        /// </summary>
        private static readonly DependencyPropertyKey TabBrushProperyKey = DependencyProperty.RegisterReadOnly("TabBrush", typeof(Brush), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty TabBrushProperty = TabBrushProperyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey TextBrushProperyKey = DependencyProperty.RegisterReadOnly("TextBrush", typeof(Brush), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty TextBrushProperty = TextBrushProperyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey AlarmCountBrushProperyKey = DependencyProperty.RegisterReadOnly("AlarmCountBrush", typeof(Brush), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty AlarmCountBrushProperty = AlarmCountBrushProperyKey.DependencyProperty;
        //
        public static readonly DependencyProperty IsColoredProperty = DependencyProperty.Register("IsColored", typeof(bool), typeof(CustomTabItem), new PropertyMetadata(true));
        //
        private static readonly DependencyPropertyKey alarmsCountPropertyKey = DependencyProperty.RegisterReadOnly("AlarmsCount", typeof(string), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty AlarmsCountProperty = alarmsCountPropertyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey alarmsCountVisiblePropertyKey = DependencyProperty.RegisterReadOnly("AlarmsCountVisible", typeof(Visibility), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty AlarmsCountVisibleProperty = alarmsCountVisiblePropertyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey bellImagePropertyKey = DependencyProperty.RegisterReadOnly("BellImage", typeof(ImageSource), typeof(CustomTabItem), new PropertyMetadata());
        public static readonly DependencyProperty BellImageProperty = bellImagePropertyKey.DependencyProperty;
        //
        private const string SOURCE = "pack://application:,,,/VehicleTraceUI;component/Resources/{0}.png";
        private const string BELL_ACCEPTED = "alarmBG";
        private const string BELL_ALARMED = "alarmBGWhite";
        //
        public CustomTabItem() {
            DataContextChanged += new DependencyPropertyChangedEventHandler(onDataContextChanged);
            updateBrushes();
        }
        //
        protected override void OnSelected(RoutedEventArgs e) {
            base.OnSelected(e);
            updateBrushes();
        }
        protected override void OnUnselected(RoutedEventArgs e) {
            base.OnUnselected(e);
            updateBrushes();
        }
        protected override void OnMouseEnter(MouseEventArgs e) {
            base.OnMouseEnter(e);
            updateBrushes();
        }
        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            updateBrushes();
        }
        protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e) {
            base.OnIsMouseDirectlyOverChanged(e);
        }
        //
        private void updateBrushes() {
            IGuiMessage message = IsColored ? (DataContext as IGuiMessage) : null;
            // Highlight tab keys are used while the tab is selected or hovered. BrushSelector
            // never builds a DbColor gradient for the tab or text arrays, so alarmed tabs use the
            // resource keys.
            SetValue(TabBrushProperyKey, BrushSelector.GetBrush(this, message, IsSelected || IsMouseOver ? BrushSelector.HIGHLIGHT_TAB_BRUSH : BrushSelector.TAB_BRUSH));
            SetValue(TextBrushProperyKey, BrushSelector.GetBrush(this, message, BrushSelector.TEXT_BRUSH));
            // With no message, the alarm count brush and bell image keep whatever values they last
            // had.
            if(message != null) {
                SetValue(AlarmCountBrushProperyKey, BrushSelector.GetBrush(this, message, BrushSelector.ALARM_COUNT_BRUSH));
                ImageSource source = null;
                try {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(ImageSource));
                    // Accepted messages get the first bell image; alarmed and plain ones get the
                    // white one.
                    string name = string.Format(SOURCE, message.IsAccepted ? BELL_ACCEPTED : BELL_ALARMED);
                    source = converter.ConvertFrom(new Uri(name)) as ImageSource;
                } catch { }
                SetValue(bellImagePropertyKey, source);
            }
        }
        private void onDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            updateBrushes();
        }
        //
        public bool IsColored {
            get { return (bool) GetValue(IsColoredProperty); }
            set { SetValue(IsColoredProperty, value); }
        }
        //
        public int IntAlarmsCount {
            set {
                SetValue(alarmsCountPropertyKey, value.ToString());
                SetValue(alarmsCountVisiblePropertyKey, value > 0 ? Visibility.Visible : Visibility.Hidden);
            }
        }
    }
}
