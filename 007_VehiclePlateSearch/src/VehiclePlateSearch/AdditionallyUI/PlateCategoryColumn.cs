/*
 * Text column that turns a stored plate category code into its display name through the
 * PlateCategories lookup.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using VehicleTracerCommon;
using VehicleTracerCommon.GUI;

namespace VehiclePlateSearch.AdditionallyUI
{
  class PlateCategoryColumn : DataGridViewTextBoxColumn
  {
    class PlateCategoryCell : DataGridViewTextBoxCell
    {
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        // Null and DBNull both show the CountyNotSpecified resource text.
        if ((value != DBNull.Value) && (value != null))
        {
          // The lookup key is the value's string form. A code the lookup does not know is shown as
          // the raw value.
          VehicleTracerCommon.Interfaces.PlateCategory category = PlateCategories.Instance.At(value.ToString());
          if (category != null)
            return category.Category;

          return value.ToString();
        }

        return Resource1.CountyNotSpecified;
      }
    }

    public PlateCategoryColumn()
    {
      this.CellTemplate = new PlateCategoryCell();
    }
  }
}
