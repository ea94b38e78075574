/*
 * Converts text to and from Base64 through a chosen text encoding, with UTF-16 as the default, and
 * turns hex digit pairs into text. Decoding errors are traced rather than thrown and yield null or
 * an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace DRAREREX.Misc
{
	public static class StringEncoder
	{
		public static string EncodeBase64(string s)
		{
			// Encoding.Unicode is UTF-16 little-endian, so each character of the input contributes
			// two bytes before Base64.
			return EncodeBase64(s, Encoding.Unicode);
		}

		public static string DecodeBase64(string base64)
		{
			return DecodeBase64(base64, Encoding.Unicode);
		}

		public static string EncodeBase64(string s, Encoding encoding)
		{
			ParameterHelper.CheckNull(encoding);
			if (!string.IsNullOrEmpty(s))
			{
				return Convert.ToBase64String(encoding.GetBytes(s));
			}
			// Null or empty input gives null, not an empty string.
			return null;
		}

		public static string DecodeBase64(string base64, Encoding encoding)
		{
			ParameterHelper.CheckNull(encoding);
			if (!string.IsNullOrEmpty(base64))
			{
				try
				{
					// Malformed Base64 throws FormatException, which is traced below, and the
					// method returns null.
					return encoding.GetString(Convert.FromBase64String(base64));
				}
				catch (Exception ex)
				{
					ExceptionHelper.Trace(ex);
				}
			}
			return null;
		}

		public static string DecodeHex(string source)
		{
			if (!string.IsNullOrEmpty(source))
			{
				try
				{
					List<byte> list = new List<byte>();
					// Reads two characters per step, so an odd trailing character is dropped;
					// "0A1" yields a single byte from "0A".
					for (int i = 0; i < source.Length - 1; i += 2)
					{
						byte item = byte.Parse(source.Substring(i, 2), NumberStyles.HexNumber);
						list.Add(item);
					}
					byte[] bytes = list.ToArray();
					// The resulting text depends on what Encoding.Default is on the running
					// platform.
					return Encoding.Default.GetString(bytes);
				}
				catch (Exception ex)
				{
					ExceptionHelper.Trace(ex);
				}
			}
			return string.Empty;
		}
	}
}
