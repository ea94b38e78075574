/*
 * Direction option that stores one of five directions and shows it as a resource string. The int
 * value round-trips through ToInt, and only NONE counts as empty.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class VehicleDirection : IOption
    {
        /// <summary>
        /// Values run from 0 to 4 in this order; NONE is 0 and is also the value a new instance
        /// starts with.
        /// </summary>
        private enum Direction
        {
            NONE,
            FROM_CAMERA,
            TO_CAMERA,
            TO_RIGHT,
            TO_LEFT
        }

        private Direction _direction;

        public VehicleDirection()
        {
        }

        /// <summary>
        /// The cast keeps any int. Example: 7 gives the none text from ToString, yet IsEmpty is
        /// false and ToInt returns 7.
        /// </summary>
        public VehicleDirection(int direction)
        {
            _direction = (Direction)direction;
        }

        /// <summary>
        /// Builds a new array on each read, in enum order, so each entry's position equals its
        /// ToInt value.
        /// </summary>
        public static IOption[] Directions
        {
            get { return new IOption[] { new VehicleDirection { _direction = Direction.NONE }, 
                                         new VehicleDirection { _direction = Direction.FROM_CAMERA },
                                         new VehicleDirection { _direction = Direction.TO_CAMERA },
                                         new VehicleDirection { _direction = Direction.TO_RIGHT },
                                         new VehicleDirection { _direction = Direction.TO_LEFT } }; }
        }

        public override string ToString()
        {
            switch (_direction)
            {
                case Direction.FROM_CAMERA:
                    return TracerResource.DirectionFromString;
                case Direction.TO_CAMERA:
                    return TracerResource.DirectionToString;
                case Direction.TO_RIGHT:
                    return TracerResource.DorectionRightString;
                case Direction.TO_LEFT:
                    return TracerResource.DirectionLeftString;
                default:
                    return TracerResource.DirectionNoneString;
            }
        }

        public int ToInt()
        {
            return (int)_direction;
        }

        #region IOption Members

        public bool IsEmpty
        {
            get { return _direction == Direction.NONE; }
        }

        #endregion
    }
}
