/*
 * Small string helpers: lowercasing the first character, and building a random string from a given
 * alphabet.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CalbeTia.Extension
{
    public static class StringExtension
    {
        public static string ToLowerHead(this string text)
        {
            // Needs at least one character; Substring(0, 1) throws on an empty string.
            return text.Substring(0, 1).ToLower() + text.Substring(1);
        }

        public static string GenerateRandomString(this string source, int length)
        {
            var sb = new StringBuilder(length);
            using (var random = RandomNumberGenerator.Create())
            {
                var buffer = new byte[4];
                for (var i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    // source is the alphabet; e.g. for "abc", a random value of 10 gives 10 % 3 =
                    // 1 and picks 'b'. An empty source makes the modulo throw.
                    int p = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)source.Length);
                    sb.Append(source[p]);
                }
            }
            return sb.ToString();
        }
    }

}
