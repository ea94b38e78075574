/*
 * A grid cell that draws itself by handing its raw value to an ICellSupplier, then draws the
 * standard border.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DRAREREX.GUI
{
  internal class CustomCell : DataGridViewCell
  {
    public override System.Type FormattedValueType { get => typeof(ICellSupplier); }

    /// <summary>
    /// Returns the value unchanged, so Paint receives the supplier object rather than text.
    /// </summary>
    protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
    {
      return value;
    }

    protected override void Paint(Graphics g, Rectangle clip, Rectangle bounds, int rowIndex, DataGridViewElementStates state, object value, object formattedValue, string error, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle borderStyle, DataGridViewPaintParts paintParts)
    {
      // Any other value, including null, paints no content, and only the border is drawn.
      var packet = value as ICellSupplier;
      packet?.PaintCell(g, clip, bounds, rowIndex, state);

      PaintBorder(g, clip, bounds, cellStyle, borderStyle);
    }

  }
}
