/*
 * Hashes a string's UTF-8 bytes; ExternalData uses it with MD5 to name cached files.
 */
using System.Security.Cryptography;
using System.Text;

namespace CalbeTia
{
    public static class HashAlgorithmExtension
    {
        public static byte[] ComputeHash(this HashAlgorithm algorithm, string text)
        {
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
        }
    }
}
