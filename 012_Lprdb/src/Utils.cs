/*
 * Two helpers hash the upper-cased input, encoded as UTF-8, with MD5. One returns the hash as 32
 * uppercase hex characters, the other as a Guid, so inputs differing only in letter case give the
 * same result.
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
            // RU: Вычисляем хэш на основе The input string.
            using (MD5 md5 = MD5.Create())
            {
                // ToUpper uses the current culture, so a few letters can upper-case differently on
                // different machines.
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input.ToUpper());
                byte[] hash = md5.ComputeHash(inputBytes);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString().ToUpper();
            }
        }

        public static Guid CalculateMD5Guid(string input)
        {
            // RU: Вычисляем хэш на основе The input string.
            using (MD5 md5 = MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input.ToUpper());
                // MD5 yields exactly the 16 bytes this Guid constructor requires; because of Guid
                // byte order, its ToString does not match the hex string from CalculateMD5Hash.
                return new Guid(md5.ComputeHash(inputBytes));
            }
        }
    }
}
