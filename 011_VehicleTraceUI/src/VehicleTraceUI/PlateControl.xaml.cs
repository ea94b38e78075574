/*
 * Plate view that restyles itself from the IGuiMessage in its DataContext, at construction and on
 * every DataContext change. It sets the plate background and text brush directly on named elements
 * and applies the message's font size and family. Frame and back brushes are exposed as read-only
 * dependency properties.
 */
using System.Windows;
using System.Windows.Controls;

using VehicleTracerCommon.Interfaces;

namespace VehicleTraceUI {
    public partial class PlateControl: UserControl {
        private static readonly DependencyPropertyKey FrameBrushProperyKey = DependencyProperty.RegisterReadOnly("FrameBrush", typeof(System.Windows.Media.Brush), typeof(PlateControl), new PropertyMetadata());
        public static readonly DependencyProperty FrameBrushProperty = FrameBrushProperyKey.DependencyProperty;
        //
        private static readonly DependencyPropertyKey BackBrushProperyKey = DependencyProperty.RegisterReadOnly("BackBrush", typeof(System.Windows.Media.Brush), typeof(PlateControl), new PropertyMetadata());
        public static readonly DependencyProperty BackBrushProperty = BackBrushProperyKey.DependencyProperty;
        //
        public PlateControl() {
            InitializeComponent();
            DataContextChanged += new DependencyPropertyChangedEventHandler(onDataContextChanged);
            updateBrushes();
        }
        //
        private void updateBrushes() {
            IGuiMessage message = DataContext as IGuiMessage;
            
            // Plate, frame and back brushes can become DbColor gradients for alarmed messages; the
            // text brush never does.
            this.PlateBorder.Background = BrushSelector.GetBrush(this, message, BrushSelector.PLATE_BRUSH);
            this.Txt.Foreground = BrushSelector.GetBrush(this, message, BrushSelector.TEXT_BRUSH);
	        if (message != null)
            {
                // Only a positive size or a non-empty font name is applied. Otherwise the previous
                // font setting stays, including one applied for an earlier message.
                if (message.SizeNumber > 0)
                {
                    this.Txt.FontSize = message.SizeNumber;
                }
                if (message.FontNumber != "")
                {
                    this.Txt.FontFamily = new System.Windows.Media.FontFamily(message.FontNumber);
                }
            }
            SetValue(FrameBrushProperyKey, BrushSelector.GetBrush(this, message, BrushSelector.BRUSH));
            SetValue(BackBrushProperyKey, BrushSelector.GetBrush(this, message, BrushSelector.BACK_BRUSH));
        }
        //
        private void onDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            updateBrushes();
        }
    }
}
