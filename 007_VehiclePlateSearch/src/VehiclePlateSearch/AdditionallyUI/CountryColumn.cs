using System;
using System.ComponentModel;
using System.Windows.Forms;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.AdditionallyUI
{
  class CountryColumn : DataGridViewTextBoxColumn
  {
    class CountryCell : DataGridViewTextBoxCell
    {
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        // The country's name for its alpha-3 code; an unknown code shows as it is, none as "not
        // specified".
        if ((value == DBNull.Value) || (value == null))
          return Resource1.CountyNotSpecified;

        Country country = new Countries()[value.ToString()];
        return country != null ? country.Name : value.ToString();
      }
    }

    public CountryColumn()
    {
      this.CellTemplate = new CountryCell();
    }
  }
}
