/*
 * Base for typed comparers. Setup casts the raw values to T, stores the operation, and checks it
 * against the subclass's allowed list and the value count. IsValid(object) casts the field value
 * before running the typed test.
 */
using System;

namespace VehicleTracerCommon.Interfaces
{
    public abstract class CriteriaComparer<T> : VehicleTracerCommon.Interfaces.ICriteriaComparer
    {
        protected FilterOperation _filter_operation;
        protected T[] _filter_values;
        protected abstract bool IsValid(T field_value);
        protected abstract FilterOperation[] GetAllowOperation();
        protected void CheckParamsCountForOperation(FilterOperation filter_operation, int count)
        {
            // OR takes any count. BETWEEN needs exactly 2 values and every other operation exactly
            // 1, so BETWEEN with one value throws "FilterOperation.BETWEEN is needing 2 object!".
            if ((filter_operation != FilterOperation.OR) && (_filter_values.Length != count))
                throw new Exception(string.Format("FilterOperation.{0} is needing {1} object!", filter_operation.ToString(), count));
        }
        protected void CheckOperation()
        {
            if (Array.IndexOf<FilterOperation>(GetAllowOperation(), _filter_operation) == -1)
                throw new Exception("Invalid FilterOperation");

            switch (_filter_operation)
            {
                case (FilterOperation.BETWEEN):
                    CheckParamsCountForOperation(_filter_operation, 2);
                    break;
                default:
                    CheckParamsCountForOperation(_filter_operation, 1);
                    break;
            }
        }

        #region ICriteriaProcessor Members

        public void Setup(FilterOperation filter_operation, object[] filter_values)
        {
            // Values must be set before CheckOperation, which reads their count; a value of
            // another type throws InvalidCastException here.
            _filter_values = Array.ConvertAll(filter_values, prop => (T)prop);

            _filter_operation = filter_operation;

            CheckOperation();
        }

        public bool IsValid(object value)
        {
            return IsValid((T)value);
        }

        #endregion

    }
}
