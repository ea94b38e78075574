using System.Drawing;
using System.Windows.Forms;
using VehiclePlateSearch.UI;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// A check list of plate colours: each item is drawn with a swatch of its basic colour and, on
    /// its right half, its extra colour.
    /// </summary>
    public class CheckListBoxColor : CheckedListBox
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            var color = (Items[e.Index] as ContainerItem<object>)?.Tags as PlateColor;
            if (color == null)
                return;
            var swatch = new Rectangle(e.Bounds.Right - 2 * e.Bounds.Height, e.Bounds.Top + 1, 2 * e.Bounds.Height - 2, e.Bounds.Height - 2);
            using (var basic = new SolidBrush(Color.FromArgb(255, Color.FromArgb(color.BasicColor))))
                e.Graphics.FillRectangle(basic, swatch);
            using (var extra = new SolidBrush(Color.FromArgb(255, Color.FromArgb(color.ExtraColor))))
                e.Graphics.FillRectangle(extra, swatch.X + swatch.Width / 2, swatch.Y, swatch.Width / 2, swatch.Height);
            e.Graphics.DrawRectangle(Pens.Black, swatch);
        }
    }
}
