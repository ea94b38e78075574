/*
 * Guard methods that throw on a bad argument and otherwise return it, so they can be used inline.
 */
using System;

namespace DRAREREX.Misc
{
  public static class ParameterHelper
  {
    public static T CheckNull<T>(T entity)
    {
      // The parameter name reported is the full name of type T, not the name of the argument.
      return CheckNull(entity, typeof(T).FullName);
    }

    public static T CheckNull<T>(T entity, string name)
    {
      if (entity == null)
        throw new ArgumentNullException(name);
      return entity;
    }

    public static string CheckString(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentNullException();
      }
      return value;
    }

    public static int CheckInt(int value, int min, int max)
    {
      // The range is half-open, [min, max): CheckInt(4, 0, 5) returns 4, but CheckInt(5, 0, 5)
      // throws.
      if ((value < min) || (value >= max))
      {
        throw new ArgumentOutOfRangeException();
      }
      return value;
    }

    public static int CheckInt(int value, int max)
    {
      return CheckInt(value, 0, max);
    }

    public static T Limit<T>(T value, T min, T max) where T : IComparable<T>
    {
      // Clamps into the closed range: Limit(12, 0, 10) gives 10 and Limit(-3, 0, 10) gives 0.
      if (value.CompareTo(min) < 0)
        return min;
      if (value.CompareTo(max) > 0)
        return max;
      return value;
    }

  }
}
