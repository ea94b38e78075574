/*
 * Argument guards that throw on null, empty or out-of-range values and otherwise return the value
 * unchanged, plus a clamp.
 */
namespace DRAREREX.Misc
{
	public static class ParameterHelper
	{
		public static T CheckNull<T>(T entity)
		{
			// The exception's parameter name becomes the type's full name, e.g. System.String.
			return CheckNull(entity, typeof(T).FullName);
		}

		public static T CheckNull<T>(T entity, string name)
		{
			if (entity == null)
			{
				throw new System.ArgumentNullException(name);
			}
			return entity;
		}

		public static string CheckString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new System.ArgumentNullException();
			}
			return value;
		}

		public static int CheckInt(int value, int min, int max)
		{
			// The range is half-open, so CheckInt(5, 0, 5) throws while CheckInt(4, 0, 5) passes.
			if (value < min || value >= max)
			{
				throw new System.ArgumentOutOfRangeException();
			}
			return value;
		}

		public static int CheckInt(int value, int max)
		{
			return CheckInt(value, 0, max);
		}

		/// <summary>
		/// Clamps inclusively, so Limit(12, 0, 10) gives 10, Limit(-3, 0, 10) gives 0, and
		/// Limit(10, 0, 10) gives 10.
		/// </summary>
		public static T Limit<T>(T value, T min, T max) where T : System.IComparable<T>
		{
			if (value.CompareTo(min) < 0)
			{
				return min;
			}
			if (value.CompareTo(max) > 0)
			{
				return max;
			}
			return value;
		}
	}
}
