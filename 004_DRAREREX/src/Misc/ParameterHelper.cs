/*
 * Guard helpers that return their argument unchanged when it passes, so checks can be chained
 * inline. Failing values throw ArgumentNullException or ArgumentOutOfRangeException, while Limit
 * clamps instead of throwing.
 */
namespace DRAREREX.Misc
{
    using System;

    public static class ParameterHelper
    {
        public static T CheckNull<T>(this T entity)
        {
            // The extension form uses the type's full name as the parameter name in the exception.
            return CheckNull<T>( entity, typeof( T ).FullName );
        }

        public static T CheckNull<T>( T entity, string name )
        {
            if ( entity == null )
            {
                throw new ArgumentNullException( name );
            }
            return entity;
        }

        /// <summary>
        /// An empty string fails just like null, and both throw ArgumentNullException.
        /// </summary>
        public static string CheckString( string value )
        {
            if ( String.IsNullOrEmpty( value ) )
            {
                throw new ArgumentNullException();
            }
            return value;
        }

        /// <summary>
        /// min is inclusive and max is exclusive: with min 0 and max 5, the values 0 to 4 pass and
        /// 5 throws.
        /// </summary>
        public static int CheckInt( int value, int min, int max )
        {
            if ( value < min || value >= max )
            {
                throw new ArgumentOutOfRangeException();
            }
            return value;
        }

        public static int CheckInt( int value, int max )
        {
            return CheckInt( value, 0, max );
        }

        /// <summary>
        /// Clamps into the range from min to max. For example, Limit(12, 0, 10) gives 10 and
        /// Limit(-3, 0, 10) gives 0.
        /// </summary>
        public static T Limit<T>( T value, T min, T max )
            where T : IComparable<T>
        {
            if ( value.CompareTo( min ) < 0 )
            {
                return min;
            }
            if ( value.CompareTo( max ) > 0 )
            {
                return max;
            }

            return value;
        }
    }
}
