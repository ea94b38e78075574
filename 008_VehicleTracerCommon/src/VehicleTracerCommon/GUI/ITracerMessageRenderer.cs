/*
 * Draws a TracerGuiRecordAdapter within the given bounds using System.Drawing, taking selection
 * and alternate-row flags, and reports its row height.
 */
using DRAREREX.Misc;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// Renders one message.
    /// </summary>
    public interface ITracerMessageRenderer
    {
        int RowHeight { get; }
        void Draw(TracerGuiRecordAdapter message, System.Drawing.Graphics g, System.Drawing.Rectangle bounds, bool selected, bool alternate);
    }
}
