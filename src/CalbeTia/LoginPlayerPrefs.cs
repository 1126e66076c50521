/*
 * Stores login data in PlayerPrefs. Save turns the data into JSON, encrypts it with a 128-bit
 * Crypt built from playerPreferenceCrypterKey, and writes the Base64 ciphertext and IV under two
 * keys. Load reverses these steps. Both must run with the same key value, or stored data cannot be
 * read back.
 */
using System;
using System.Text;
using UnityEngine;

namespace CalbeTia {
	public static class LoginPlayerPrefs {
		/// <summary>
		/// ログイン状態保存データの保存に使用する暗号処理の鍵
		/// </summary>
		public static	string	playerPreferenceCrypterKey = "PLACEHOLDER_KEY_";
		
		public static	Crypt	PlayerPreferenceCrypter {
			// A new Crypt is built on every access, so a changed key applies from the next Save or
			// Load.
			get { return new Crypt(playerPreferenceCrypterKey, Crypt.KeySize.SIZE_128); }
		}
		
		private const	string	DataKeyName		= "Ak53JsadvopFsv";
		private const	string	IvKeyName		= "pva8akZd3Vgga4";

		[Serializable]
		public class LoginData {
			public	string pass				= "";
			public	string id				= "";
			public	string lastLoginTime	= "";
		}

		[Obsolete("Saveに置換")]
		public static void SaveLoginData(LoginData data) {
			Save(data);
		}

		/// <summary>
		/// ログイン状態保存データを暗号化して保存する
		/// </summary>
		public static void Save(LoginData data) {
			byte[] IV = null;
			var orgText = JsonUtility.ToJson(data);
			var orgBytes = Encoding.UTF8.GetBytes(orgText);
			var encryptBytes = PlayerPreferenceCrypter.Encrypt(orgBytes, out IV);

			var encryptText = Convert.ToBase64String(encryptBytes);

			PlayerPrefs.SetString(DataKeyName, encryptText);
			PlayerPrefs.SetString(IvKeyName, Convert.ToBase64String(IV));
			PlayerPrefs.Save();
		}

		[Obsolete("Loadに置換")]
		public static LoginData LoadLoginData() {
			return Load();
		}

		/// <summary>
		/// 暗号化されたログイン状態保存データの読込
		/// </summary>
		public static LoginData Load() {
			var encryptText = PlayerPrefs.GetString(DataKeyName, String.Empty);
			// ClearData writes empty strings, so cleared data also ends up here and yields a blank
			// LoginData.
			if (string.IsNullOrEmpty(encryptText)) {
				// 過去データがない場合は初期化データを返す
				return new LoginData();
			}

			var base64IV = PlayerPrefs.GetString(IvKeyName, String.Empty);
			// The IV must be the one Save wrote together with this data; it is read back from its
			// own key.
			var IV = Convert.FromBase64String(base64IV);
			var base64Data = Convert.FromBase64String(encryptText);

			var orgBytes = PlayerPreferenceCrypter.Decrypt(base64Data, IV);
			var orgText = Encoding.UTF8.GetString(orgBytes);
			var loginData = JsonUtility.FromJson<LoginData>(orgText);
			return loginData;
		}

		/// <summary>
		/// セーブデータの暗号化状態を返す
		/// </summary>
		public static string GetRawData() {
			// Returns the Base64 data and IV joined by one space, still encrypted.
			return $"{PlayerPrefs.GetString(DataKeyName, String.Empty)} {PlayerPrefs.GetString(IvKeyName, String.Empty)}";
		}

		/// <summary>
		/// セーブデータを消す
		/// </summary>
		public static void ClearData() {
			PlayerPrefs.SetString(DataKeyName, String.Empty);
			PlayerPrefs.SetString(IvKeyName, String.Empty);
			PlayerPrefs.Save();
		}

	}
}
