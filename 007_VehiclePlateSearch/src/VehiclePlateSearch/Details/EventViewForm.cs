/*
 * Shows one event in a dialog. The designer places a VehicleViewer and an AlertDetails panel in a
 * split container with a print button, and the constructor localizes the finished controls. The
 * form restores its bounds from user settings on Load and writes them back on FormClosing.
 */
using System;
using System.Windows.Forms;
using VehicleTracerCommon.GUI;
using DRAREREX.LocalizationForm;

namespace VehiclePlateSearch.Details
{
    /// <summary>
    /// Форма просмотра события
    /// </summary>
    internal partial class EventViewForm : Form
    {
        /// <summary>
        /// Экземпляр печатника тэгов
        /// </summary>
        public static TracerPrinter Printer
        {
            get 
            {
                // A new TracerPrinter is created on every access; nothing is cached.
                return new TracerPrinter();
            }
        }

        /// <summary>
        /// Форма просмотра события
        /// </summary>
        public EventViewForm()
        {
            InitializeComponent();

            UILocalizer.Get().Localize(this);
        }

        /// <summary>
        /// Нажатие печать
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Параметры события</param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Prints whatever message the viewer currently holds.
            Printer.Print(vehicleViewer1.Message);
        }
        /// <summary>
        /// Закрыть форму
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Параметры события</param>
        private void EventViewForm_KeyDown(object sender, KeyEventArgs e)
        {
            // The designer sets KeyPreview, so Escape closes the form even when a child control
            // has focus.
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void EventViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stored in Settings.Default so that the next form loads at the same position and
            // size.
            Properties.Settings.Default.DetailsBounds = this.Bounds;
        }

        private void EventViewForm_Load(object sender, EventArgs e)
        {
            this.Bounds = Properties.Settings.Default.DetailsBounds;
        }

        public void OnChangeWidthImageViewer(int width)
        {
            // Keeps the left panel as wide as the image viewer reports.
            this.splitContainer1.SplitterDistance = width;
        }
    }
    
}
