/*
 * Wraps a RijndaelManaged instance for symmetric byte encryption, using the UTF-8 bytes of the key
 * string as the key. Encrypt makes a fresh random IV on each call and returns it with the
 * ciphertext, and Decrypt takes that IV back. Padding, mode and block size stay at the library
 * defaults, which GetCryptAlgorithmInfo reports.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CalbeTia.Extension;
using UnityEngine;

namespace CalbeTia {
	public class Crypt {
		public enum KeySize {
			SIZE_128,
			SIZE_256
		}
		
		private SymmetricAlgorithm _algorithm;
		
		public Crypt(string key, KeySize keySize) {
			_algorithm = GetCryptAlgorithm(key, keySize);
		}

		public static string GeneratePasswordString(int length) {
			return StringExtension.GenerateRandomString("0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!@#$%^&*()_-+=[{]};:<>|./?", length);
		}

		private static SymmetricAlgorithm GetCryptAlgorithm(string key, KeySize keySize) {
			var algorithm = new RijndaelManaged();
			switch (keySize) {
				case KeySize.SIZE_128:
					algorithm.KeySize = 128;
					break;
				case KeySize.SIZE_256:
					algorithm.KeySize = 256;
					break;
				default:
					Debug.LogError("Invalid Key Size:" + keySize);
					break;
			}
			// Key is set after KeySize, so the byte count of the key string must itself be a valid
			// size, 16 or 32 bytes for the sizes above.
			algorithm.Key = Encoding.UTF8.GetBytes(key);
			return algorithm;
		}

		public string GetCryptAlgorithmInfo() {
			return "暗号仕様 Padding=" + _algorithm.Padding + " Mode=" + _algorithm.Mode + " BlockSize=" + _algorithm.BlockSize + " KeySize=" +  _algorithm.KeySize;
		}

		/// <summary>
		/// 暗号化
		/// </summary>
		/// <param name="data">暗号化したいデータ</param>
		/// <param name="iv">初期化ベクトル</param>
		/// <returns>暗号化されたデータ</returns>
		public byte[] Encrypt(byte[] data, out byte[] iv) {
			// Encrypt and Decrypt both change _algorithm.IV, so one instance must not be used by
			// overlapping calls.
			_algorithm.GenerateIV();
			byte[] encryptedData;
			using (var memoryStream = new MemoryStream()) {
				using (var cryptoStream = new CryptoStream(memoryStream, _algorithm.CreateEncryptor(), CryptoStreamMode.Write)) {
					cryptoStream.Write(data, 0, data.Length);
					// FlushFinalBlock writes the last padded block, so ToArray has to come after
					// it.
					cryptoStream.FlushFinalBlock();
					encryptedData = memoryStream.ToArray();
				}
			}
			
			iv = _algorithm.IV;
			return encryptedData;
		}
		
		/// <summary>
		/// 復号化
		/// </summary>
		/// <param name="data">復号化したいデータ</param>
		/// <param name="iv">Encryptの出力された初期化ベクトル</param>
		/// <returns>復号されたデータ</returns>
		public byte[] Decrypt(byte[] data, byte[] iv) {
			_algorithm.IV = iv;

			byte[] decryptedData;
			using (var memoryStream = new MemoryStream(data)) {
				using (var cryptoStream = new CryptoStream(memoryStream, _algorithm.CreateDecryptor(), CryptoStreamMode.Read)) {
					using (var output = new MemoryStream()) {
						CopyTo(cryptoStream, output);
						decryptedData = output.ToArray();
					}
				}
			}
			return decryptedData;
		}
		
		private static void CopyTo(Stream input, Stream output) {
			// Copies in 16 KB chunks until Read returns 0 at the end of the stream.
			var buffer = new byte[16 * 1024];
			int bytesRead;

			while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0) {
				output.Write(buffer, 0, bytesRead);
			}
		}
	};
}
