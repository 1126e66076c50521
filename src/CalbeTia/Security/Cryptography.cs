/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode with PKCS7 padding, using a 256-bit
 * key and a 256-bit block. Both methods derive the key and IV from the same password and salt
 * through GenerateKeyFromPassword, so data can only be decrypted with the pair that encrypted it.
 */
using System.Security.Cryptography;
using System.Text;

namespace CalbeTia.Security
{
    public class Cryptography
    {
        public Cryptography() { }

        /// <summary>
        /// 渡されたデータをPasswordで暗号化します
        /// </summary>
        public static byte[] Encrypt(byte[] bytes, string password, string salt)
        {
            byte[] retBytes;

            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Padding    = PaddingMode.PKCS7;
            rijndael.Mode       = CipherMode.CBC;
            rijndael.KeySize    = 256;
            // With 32-byte blocks, PKCS7 output is the input rounded up to the next multiple of
            // 32, and padding is always added: 40 bytes become 64, and 64 become 96.
            rijndael.BlockSize  = 256;

            byte[] key = null;
            byte[] iv = null;
            GenerateKeyFromPassword(password, salt, rijndael.KeySize, rijndael.BlockSize, out key, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv))
            {
                retBytes = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }

            return retBytes;
        }

        /// <summary>
        /// 渡されたデータをPasswordで復号化します
        /// </summary>
        public static byte[] Decrypt(byte[] bytes, string password , string salt)
        {
            byte[] retBytes;

            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Padding    = PaddingMode.PKCS7;
            rijndael.Mode       = CipherMode.CBC;
            rijndael.KeySize    = 256;
            rijndael.BlockSize  = 256;

            byte[] key = null;
            byte[] iv = null;
            GenerateKeyFromPassword(password, salt, rijndael.KeySize, rijndael.BlockSize, out key, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
            {
                try
                {
                    retBytes = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                }
                catch (CryptographicException e)
                {
                    //データが壊れている場合、例外が発生する
                    DebugUtil.Log("fail decrypt " + e, string.Empty);
                    // A wrong password or salt, or damaged data, ends up here, so callers receive
                    // null instead of an exception.
                    retBytes = null;
                }
            }

            return retBytes;
        }

        private static void GenerateKeyFromPassword(string password,string salt , int keySize, int blockSize, out byte[] key, out byte[] iv)
        {
            byte[] keyAndIvBase = UTF8Encoding.UTF8.GetBytes(salt);
            // Rfc2898DeriveBytes needs a salt of at least 8 bytes. The key and the IV are
            // successive reads from one stream, 32 bytes each here, so the same inputs always give
            // the same pair.
            Rfc2898DeriveBytes rfcdb = new Rfc2898DeriveBytes(password, keyAndIvBase);
            key = rfcdb.GetBytes(keySize / 8);
            iv = rfcdb.GetBytes(blockSize / 8);
        }

    }
}
