/*
 * Extension methods for arrays that tolerate a null array, treating it as empty or passing null
 * through; RemoveAt is the one that rejects it. Remove and RemoveAt build new arrays and leave the
 * input as it was.
 */
using System;
using System.Linq;

namespace DRAREREX.Misc.Array
{
  public static class ArrayHelper
  {
    public static TOutput[] ConvertAll<T, TOutput>(this T[] array, Converter<T, TOutput> converter)
    {
      return array != null ? System.Array.ConvertAll(array, converter) : null;
    }

    public static void ForEach<T>(this T[] array, Action<T> action)
    {
      if (array != null)
      {
        System.Array.ForEach(array, action);
      }
    }

    /// <summary>
    /// Присоедняет один массив к другому
    /// </summary>
    public static T[] Add<T>(this T[] array1, T[] array2)
    {
      if (array1 == null)
        array1 = new T[0];
      if (array2 == null)
        array2 = new T[0];

      T[] result = array1;
      // Array.Resize allocates a new array and copies array1 when the length changes, so the
      // caller's array is left as it was. For example, [1,2] plus [3] gives a new [1,2,3], null
      // plus null gives an empty array, and an empty array2 returns array1 itself.
      System.Array.Resize(ref result, array1.Length + array2.Length);
      System.Array.Copy(array2, 0, result, array1.Length, array2.Length);
      return result;
    }

    public static T[] Add<T>(this T[] array, T item)
    {
      return Add(array, new[] { item });
    }

    public static T[] Remove<T>(this T[] array, Func<T, bool> predicate)
    {
      ParameterHelper.CheckNull(predicate);

      return array != null ? array.Where(t => !predicate(t)).ToArray() : null;
    }


    /// <summary>
    /// Удалить элемент из массива
    /// </summary>
    public static T[] Remove<T>(this T[] array, T element)
    {
      // Removes every element equal by object.Equals: [1,2,1] without 1 is [2]. A null array stays
      // null.
      return Remove(array, t => object.Equals(t, element));
    }

    public static T[] RemoveAt<T>(this T[] array, int index)
    {
      ParameterHelper.CheckNull(array);

      // An index outside 0..Length-1 matches no element and just yields a copy. Unlike Remove, a
      // null array throws ArgumentNullException here.
      return array.Where((t, i) => i != index).ToArray();
    }

    public static T Find<T>(this T[] array, Func<T, bool> predicate)
    {
      ParameterHelper.CheckNull(predicate);

      // A null array or no match gives default(T), which for reference types looks the same as a
      // matching null element.
      return array != null ? array.FirstOrDefault(predicate) : default(T);
    }

  }
}
