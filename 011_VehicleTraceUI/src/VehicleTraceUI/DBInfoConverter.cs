/*
 * Converts a DataSet's "row" table into display records, one per row. Each record holds
 * caption/value fields that carry their own text direction. The converter parameter is a caption
 * format, so a binding must supply it or the result is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Data;

namespace VehicleTraceUI {
    public class OneDBField: VehicleTracerCommon.GUI.OneField {
        private bool _isRightToLeft;
        /// <summary>
        /// Direction and alignment are fixed at construction from the value text, via
        /// TracerMessageHelper.IsRightToLeft.
        /// </summary>
        public OneDBField(string caption, string value): base(caption, value) {
            _isRightToLeft = VehicleTracerCommon.TracerMessageHelper.IsRightToLeft(value);
        }
        public System.Windows.FlowDirection Direction {
            get { return _isRightToLeft ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight; }
        }
        public System.Windows.TextAlignment Alignment {
            get { return _isRightToLeft ? System.Windows.TextAlignment.Right : System.Windows.TextAlignment.Left; }
        }
    }
    //
    public class OneDBRecord {
        public string Caption { get; set; }
        public IList<OneDBField> Fields { get; set; }
        //
        public OneDBRecord() {
        }
    }
    //
    [ValueConversion(typeof(DataSet), typeof(IList<OneDBRecord>))]
    public class DBInfoConverter: IValueConverter {
        /// <summary>
        /// Returns null when value is not a DataSet, parameter is not a string, or there is no
        /// "row" table. A table with no rows gives an empty list.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            DataSet ds = value as DataSet;
            string capt = parameter as string;
            if(ds != null && capt != null) {
                DataTable tab = ds.Tables["row"];
                if(tab!= null) {
                   List<OneDBRecord> result = new List<OneDBRecord>();
                   for(int i = 0; i < tab.Rows.Count; i++) {
                        DataRow row = tab.Rows[i];
                        OneDBRecord rec = new OneDBRecord {
                            Caption = string.Format(capt, i +1),
                            Fields = new List<OneDBField>()
                        };
                        foreach(DataColumn column in tab.Columns) {
                            string val = row[column].ToString();
                            if(column.ColumnName == "create_date" || column.ColumnName == "finish_date") {
                                DateTime datetime;
                                // Parsed with the current culture; unparseable values stay as raw
                                // text. ToLocalTime treats a parsed value of unspecified kind as
                                // UTC and shifts it by the local offset.
                                if(DateTime.TryParse(val, out datetime)) {
                                    val = datetime.ToLocalTime().ToString();
                                }
                            }
                            // Uses column.Caption, which falls back to the column name when no
                            // caption was set.
                            rec.Fields.Add(new OneDBField(column.Caption, val));
                        }
                        result.Add(rec);
                    }
                    return result;
                }
            }
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
