/*
 * Creates direction options; an int outside 0 to 4 is kept as is, and the empty direction has
 * value 0.
 */
namespace VehicleTracerCommon
{
    public static class DirectionFactory
    {
        public static IOption CreateDirection(int direction)
        {
            return new VehicleDirection(direction);
        }

        public static IOption CreateEmptyDirection()
        {
            return new VehicleDirection();
        }
    }
}
