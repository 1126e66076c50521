/*
 * Returns the SHA-256 of a string's UTF-8 bytes as 64 lowercase hex characters, two per byte; e.g.
 * the byte 0x0A is written as 0a.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace CalbeTia.Security
{
    public class Hash
    {
        public Hash() { }

        public static string getSha256(string target)
        {
            byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(target);
            SHA256Managed sha256 = new SHA256Managed();
            byte[] hashBytes = sha256.ComputeHash(sourceBytes);
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            foreach(byte b in hashBytes)
            {
                stb.Append(b.ToString("x2"));
            }
            return stb.ToString();
        }
    }
}
