/*
 * Text column whose cells hold an XML-serialized DataSet and display only the comment field of its
 * first row. Any deserialization failure is traced and leaves the cell blank.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using VehicleTracerCommon;
using DRAREREX.Serialization;
using System.Data;
using System.Diagnostics;

namespace VehiclePlateSearch.AdditionallyUI
{
  class ExtDbCommentColumn : DataGridViewTextBoxColumn
  {
    class RegionCell : DataGridViewTextBoxCell
    {
      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        try
        {
          // A value that is not a string reaches the serializer as null. Any exception it raises
          // is caught below.
          var ds = new XmlStringSerializer<DataSet>(value as string).Deserialize();
          if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && !ds.Tables[0].Rows[0].IsNull("comment"))
            return ds.Tables[0].Rows[0]["comment"].ToString();
        }
        catch (Exception e)
        {
          Trace.WriteLine(e.Message);
        }

        // Reached when there is no table, the first table has no row, the comment is null, or
        // deserialization failed.
        return null;
      }
    }

    public ExtDbCommentColumn()
    {
      this.CellTemplate = new RegionCell();
    }
  }
}
