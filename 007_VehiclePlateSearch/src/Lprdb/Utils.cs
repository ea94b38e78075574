/*
 * Both methods hash the upper-cased text, encoded as UTF-8, with MD5, so "ab12" and "AB12" give
 * the same result.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lprdb
{
  public static class Utils
  {
    public static string CalculateMD5Hash(string input)
    {
      using (var md5 = MD5.Create())
      {
        var mdByteArray = Encoding.UTF8.GetBytes(input.ToUpper());
        var hash = md5.ComputeHash(mdByteArray);
        var sb = new StringBuilder();
        for (var i = 0; i < hash.Length; i++)
        {
          // X2 gives two upper-case hex digits per byte, so the 16-byte hash becomes 32
          // characters.
          sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
      }
    }

    public static Guid CalculateMD5Guid(string input)
    {
      using (var md5 = MD5.Create())
      {
        var mdByteArray = Encoding.UTF8.GetBytes(input.ToUpper());
        var hash = md5.ComputeHash(mdByteArray);
        // The 16 hash bytes become the Guid directly. Guid stores its first three groups
        // little-endian, so its text form differs in byte order from CalculateMD5Hash's output.
        return new Guid(hash);
      }
    }
  }
}
