/*
 * Text column whose cells show a direction built by DirectionFactory from an int cell value
 * instead of the raw number.
 */
using System.Windows.Forms;
using System.ComponentModel;
using VehicleTracerCommon;

namespace VehiclePlateSearch.AdditionallyUI
{
  class DirectionColumn : DataGridViewTextBoxColumn
  {
    class DirectionCell : DataGridViewTextBoxCell
    {
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        // Null, DBNull or any value that is not exactly an int, including a long or a string of
        // digits, shows the empty direction's text.
        if (value == null || value.GetType() != typeof(int))
          return DirectionFactory.CreateEmptyDirection().ToString();
        else
          return DirectionFactory.CreateDirection((int)value).ToString();
      }
    }

    public DirectionColumn()
    {
      this.CellTemplate = new DirectionCell();
    }
  }
}
