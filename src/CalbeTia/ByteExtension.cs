/*
 * Turns bytes into uppercase hex, e.g. {0x0A, 0xFF} gives "0A-FF", or "0AFF" without hyphens.
 */
using System;

namespace CalbeTia
{
    public static class ByteExtension
    {
        public static string ToByteString(this byte[] bytes, bool withHyphen = false)
        {
            var result = BitConverter.ToString(bytes);
            if (!withHyphen) result = result.Replace("-", string.Empty);
            return result;
        }
    }
}
