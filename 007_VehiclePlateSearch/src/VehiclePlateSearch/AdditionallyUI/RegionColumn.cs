/*
 * Text column that shows the region name derived by NumberRegion from a string cell value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.AdditionallyUI
{
  class RegionColumn : DataGridViewTextBoxColumn
  {
    class RegionCell : DataGridViewTextBoxCell
    {
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        // Any value that is not a string, including DBNull, is passed to NumberRegion as null.
        return (new NumberRegion(value as String)).Name;
      }
    }

    public RegionColumn()
    {
      this.CellTemplate = new RegionCell();
    }
  }
}
