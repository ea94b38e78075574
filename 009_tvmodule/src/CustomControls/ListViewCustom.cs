using System.Drawing;
using System.Windows.Forms;

namespace tv_module.CustomControls
{
    /// <summary>
    /// A list of the dark window that draws its own header and rows: the text in the window's colour,
    /// a selected row on the selection colour.
    /// </summary>
    public class ListViewCustom : ListView
    {
        public ListViewCustom()
        {
            ForeColor = Colors.Font;
            DrawColumnHeader += drawColumnHeader;
            DrawSubItem += drawSubItem;
        }

        public void AddColumn(ColumnHeader column)
        {
            Columns.Add(column);
        }

        private void drawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (var back = new SolidBrush(Colors.CtrlForm))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, Font, e.Bounds, Colors.Font, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        private void drawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            using (var back = new SolidBrush(e.Item.Selected ? Colors.Select : BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, Colors.Font, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
