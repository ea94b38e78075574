/*
 * Shows integer alarm codes in a grid column as the text of alarm objects built by AlarmFactory,
 * keeping one object per code in a cache; a null or non-Int32 value shows as empty text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;
using VehicleTracerCommon;

namespace VehiclePlateSearch.AdditionallyUI
{
    /// <summary>
    /// Restrict the data of Alarm in categories (data type Int).
    /// </summary>
    class AlarmTypeColumn : DataGridViewTextBoxColumn
    {
        class AlarmTypeCell : DataGridViewTextBoxCell
        {
            /// <summary>
            /// Static, so one cache serves every cell of every column; an entry is created the
            /// first time its code is formatted and is never removed.
            /// </summary>
            private static Dictionary<int, IOption> _alarms = new Dictionary<int, IOption>();

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                // The type check is exact, so a boxed Int64 or Int16 falls through to the
                // empty-string branch.
                if ((value != null) && (value.GetType() == typeof(Int32)))
                {
                    int alarmCode = (Int32)value;

                    if (!_alarms.ContainsKey(alarmCode))
                    {
                        AlarmCreateParams parameters = new AlarmCreateParams();
                        parameters.AlarmCode = alarmCode;
                        _alarms[alarmCode] = AlarmFactory.CreateAlarm(parameters);
                    }

                    return _alarms[alarmCode].ToString();
                }
                else
                {
                    return String.Empty;
                }
            }
        }//AlarmTypeCell

        public AlarmTypeColumn()
        {
            CellTemplate = new AlarmTypeCell();
        }
    }
}
