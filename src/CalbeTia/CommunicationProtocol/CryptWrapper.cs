/*
 * Derives a Rijndael key from a shared string and wraps a Crypt for text traffic. setKeyConfig
 * hashes the essence with MD5 and takes a slice of the hex digest whose length must match the key
 * size. It builds cryptor from that slice, and updateKeyEssence can later rebuild it. Encrypt and
 * Decrypt then exchange UTF-8 text as Base64 ciphertext plus a Base64 IV. Both need cryptor, which
 * stays null until one of those two methods has run.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

namespace CalbeTia.CommunicationProtocol {
	public class CryptWrapper {
		public CryptWrapper(Crypt.KeySize _keySize) {
			keySize 			= _keySize;
			cryptor 			= null;
			encryptKeyEssence 	= string.Empty;
			encryptKeyStart		= 0;
			encryptKeyLength 	= 0;
		}
				
		public Crypt.KeySize keySize {
			get; set;
		}
		
		public Crypt cryptor {
			get; set;
		}
		
		public string encryptKeyEssence {
			get; set;
		}
		
		public int encryptKeyStart {
			get; set;
		}
		
		public int encryptKeyLength {
			get; set;
		}
		
		/// <summary>
		/// 暗号鍵の文字列長チェック
		/// </summary>
		/// <returns>正常ならtrue</returns>
		public bool validateKeyLength() {
			// -1 makes any key size other than the two known ones fail, since no length equals it.
			var requireLength = -1;
			if (keySize == Crypt.KeySize.SIZE_128) {
				requireLength = 16;
			} else if (keySize == Crypt.KeySize.SIZE_256) {
				requireLength = 32;
			}

			if (encryptKeyLength != requireLength) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// cryptor の初期化
		/// </summary>
		/// <param name="keyEssence">暗号化キーの元となる部分文字列</param>
		/// <param name="keyLength">暗号化キーの長さ</param>
		/// <param name="keyStart">keyEssenceの開始インデックス</param>
		/// @see cryptor
		/// @see encryptKeyEssence
		public void setKeyConfig(string keyEssence, int keyLength, int keyStart) {
			if (keyEssence == string.Empty) {
				throw new UnityException("encryptKeyEssence is Empty");
			}
			
			// The fields are stored before validation because validateKeyLength and getEncryptKey
			// read the fields, not the arguments.
			encryptKeyEssence = keyEssence;
			encryptKeyLength = keyLength;
			encryptKeyStart	= keyStart;
			
			if (!validateKeyLength()) {
				throw new UnityException($"Invalid encryptKeyLength={encryptKeyLength} method_key_size={keySize.ToString()}");
			}

			cryptor = new Crypt(getEncryptKey(), keySize);
		}

		public void updateKeyEssence(string keyEssence) {
			if (keyEssence == string.Empty) {
				throw new UnityException("encryptKeyEssence is Empty");
			}
			
			// Reuses the start and length set by setKeyConfig; only the hashed text changes.
			encryptKeyEssence = keyEssence;
			cryptor = new Crypt(getEncryptKey(), keySize);
		}

		public string GetCryptAlgorithmInfo() {
			if (cryptor == null) {
				return "cryptor is not created.";
			}
			return cryptor.GetCryptAlgorithmInfo();
		}

		/// <summary>
		/// キーエッセンスからキーを作り出す。
		/// </summary>
		/// <returns>キー</returns>
		public string getEncryptKey() {
			var encryptData 	= Encoding.UTF8.GetBytes(encryptKeyEssence);
		  	var md5Provider 	= new MD5CryptoServiceProvider();
		  	var md5Data 		= md5Provider.ComputeHash(encryptData);
		  	md5Provider.Clear();

		  	var sb = new StringBuilder();
		  	foreach (var dataByte in md5Data) {
		   		sb.Append(dataByte.ToString("x2"));
		    }

		  	// The 16-byte MD5 digest gives 32 hex characters, and Crypt turns each character into
		  	// one key byte. With SIZE_128, length 16 and start 8, the key is characters 8 to 23,
		  	// which is 128 bits. With SIZE_256 only start 0 fits; any other start runs past
		  	// character 32 and Substring throws.
		  	return sb.ToString().Substring(encryptKeyStart, encryptKeyLength);
		}
		
		/// <summary>
		/// 暗号化
		/// </summary>
		/// <param name="orgText">暗号化したい文字列</param>
		/// <returns>暗号化された文字列</returns>
		/// @see Crypt#Encrypt
		public string Encrypt(string orgText, out string iv) {
			byte[] IV;
			var baseData = Encoding.UTF8.GetBytes(orgText);
			// Crypt generates a new IV on each call, so the same text encrypts differently each
			// time and the IV must travel with the ciphertext.
			var encDate = cryptor.Encrypt(baseData, out IV);
			iv = Convert.ToBase64String(IV);
			return Convert.ToBase64String(encDate);
		}
		
		/// <summary>
		/// 復号化
		/// </summary>
		/// <param name="encryptText">復号化したい文字列</param>
		/// <param name="iv">Encryptで返り値に渡されてくるはずの文字列</param>
		/// <returns>復号された文字列</returns>
		/// @see Crypt#Decrypt
		public string Decrypt(string encryptText, string iv) {
			var encDate = Convert.FromBase64String(encryptText);
			var IV = Convert.FromBase64String(iv);
			var orgBytes = cryptor.Decrypt(encDate, IV);
			return Encoding.UTF8.GetString(orgBytes);
		}
	};
}
