/*
 * Formats a date as year-month-day and 24-hour time, using the shared, writable Format pattern.
 */
using System;

namespace VehicleTracerCommon.Formatted
{
  public static class DateTimeFormatted
  {
    public static string Format = "yyyy-MM-dd HH:mm:ss";

    public static String ToFormattedTime(this DateTime value)
    {
      return value.ToString(Format);
    }
  }
}
