/*
 * Pairs Setup, which takes a FilterOperation and values, with IsValid, which tests one field
 * value.
 */
namespace VehicleTracerCommon.Interfaces
{
    public interface ICriteriaComparer
    {
        void Setup(FilterOperation filter_operation, object[] filter_values);
        bool IsValid(object field_value);
    }
}
