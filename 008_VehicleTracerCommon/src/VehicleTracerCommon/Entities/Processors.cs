/*
 * Comparers for string, int and bool members. Each one lists the operations it allows, which the
 * base class checks in Setup, and tests one field value against the stored filter values.
 */
using System;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracerCommon.Entities
{
    class StringProcessor : CriteriaComparer<string>
    {
        private static FilterOperation[] _allow_operation = new FilterOperation[]{
        FilterOperation.CONTAINS, FilterOperation.EQUAL, FilterOperation.OR, FilterOperation.ENDSWITH};

        /// <summary>
        /// Every string comparison in this method ignores case.
        /// </summary>
        protected override bool IsValid(string field_value)
        {
            // OR passes when the field equals any of the values; for example, the values "a" and
            // "B" accept "b".
            if (_filter_operation == FilterOperation.OR)
            {
                foreach (string prop in _filter_values)
                    if (String.Compare(field_value, prop, true) == 0) return true;
                return false;
            }

            // With no values nothing is tested, and the field passes.
            if (_filter_values.Length > 0)
            {
                switch (_filter_operation)
                {
                    case (FilterOperation.CONTAINS):
                        // Both sides are lower-cased, so "abc" matches "xABCy".
                        return (field_value.ToLower()).Contains((_filter_values[0]).ToLower());
                    case (FilterOperation.EQUAL):
                        return String.Compare(field_value, _filter_values[0], true) == 0;
                    // Setup allows exactly one value for ENDSWITH, so the loop tests that one
                    // value.
                    case FilterOperation.ENDSWITH:
                        foreach (string prop in _filter_values)
                            if (field_value.EndsWith(prop, StringComparison.OrdinalIgnoreCase)) return true;
                        return false;
                }
            }
            return true;
        }

        protected override FilterOperation[] GetAllowOperation()
        {
            return _allow_operation;
        }

    }

    class IntProcessor : CriteriaComparer<int>
    {
        private static FilterOperation[] _allow_operation = new FilterOperation[]
        { FilterOperation.BETWEEN, FilterOperation.EQUAL, FilterOperation.NOTEQUAL, FilterOperation.LESS, FilterOperation.MORE, FilterOperation.OR };

        /// <summary>
        /// The values were cast to int by Setup, so each comparison is numeric.
        /// </summary>
        protected override bool IsValid(int field_value)
        {
            switch (_filter_operation)
            {
                case (FilterOperation.EQUAL):
                    return (field_value == _filter_values[0]);
                case (FilterOperation.NOTEQUAL):
                    return (field_value != _filter_values[0]);
                case (FilterOperation.BETWEEN):
                    // Both bounds are inclusive: with 10 and 20, the values 10 and 20 pass and 21
                    // fails.
                    return (field_value >= _filter_values[0] && field_value <= _filter_values[1]);
                case (FilterOperation.LESS):
                    return (field_value < _filter_values[0]);
                case (FilterOperation.MORE):
                    return (field_value > _filter_values[0]);
                case (FilterOperation.OR):
                    foreach (int prop in _filter_values)
                        if (prop == field_value) return true;
                    return false;
                // An operation not listed here passes every value.
                default:
                    return true;
            }
        }

        protected override FilterOperation[] GetAllowOperation()
        {
            return _allow_operation;
        }
    }

    /// <summary>
    /// Only EQUAL is allowed, and the field must equal the single value.
    /// </summary>
    class BoolProcessor : CriteriaComparer<bool>
    {
        private static FilterOperation[] _allow_operation = new FilterOperation[]
        { FilterOperation.EQUAL };

        protected override bool IsValid(bool field_value)
        {
            return (field_value == (_filter_values[0]));
        }

        protected override FilterOperation[] GetAllowOperation()
        {
            return _allow_operation;
        }

    }
}
