/*
 * Flattens an exception chain into one message per line, outermost first, for tracing, and returns
 * the innermost exception; outer "A" wrapping "B" gives "A", newline, "B", newline.
 */
using System;

namespace DRAREREX.Misc
{
	public static class ExceptionHelper
	{
		public static string ToString(System.Exception ex)
		{
			string text = string.Empty;
			while (ex != null)
			{
				text = text + ex.Message + Environment.NewLine;
				ex = ex.InnerException;
			}
			return text;
		}

		public static void Trace(System.Exception ex)
		{
			System.Diagnostics.Trace.TraceError(ToString(ex));
		}

		public static System.Exception InnerException(System.Exception ex)
		{
			while (ex.InnerException != null)
			{
				ex = ex.InnerException;
			}
			return ex;
		}
	}
}
