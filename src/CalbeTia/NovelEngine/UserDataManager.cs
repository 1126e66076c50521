/*
 * Saves and loads GlobalData and per-slot GameData as encrypted files in a save folder. Saving
 * turns the object into JSON with JsonUtility, encodes it as UTF-8, encrypts it with the fixed
 * password and salt and overwrites the file; loading reverses those steps. When a file is missing,
 * LoadGlobal and LoadGame return a fresh object passed through its Initialize hook instead of
 * failing.
 */
using CalbeTia.NovelEngine.Data;
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace CalbeTia.NovelEngine
{
	public static class UserDataManager
	{
		public const int USER_MAX_LEVEL = 99;

        /// <summary>
        /// セーブスロット数
        /// </summary>
		public const int saveSlot = 10;
        /// <summary>
        /// セーブデータ暗号化用パスワード
        /// </summary>
        public const string encryptPassword = "ENCRYPT_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// セーブデータ暗号化用ソルト
        /// </summary>
        public const string encryptSalt = "ENCRYPT_SALT_PLACEHOLDER";

		public const string dataPath     = "save";
		public const string globalFileName = "gamedata_global";
		/// <summary>
		/// Slot numbers are padded to three digits; e.g. 7 becomes gamedata_007, while 1000 gives
		/// gamedata_1000.
		/// </summary>
		public const string gameFileName   = "gamedata_{0:000}";

		private static void SaveFile(string file, string data)
		{
			// Empty text is rejected before anything is written, so an existing file is never
			// replaced with nothing.
			if(data.Length == 0)
			{
				throw new System.ArgumentException(string.Format("data is empty. file={0}", file));
			}

			// The save folder is under the persistent data path and is created on first write.
			string saveDir = Path.Combine(Application.persistentDataPath, dataPath);
			// File.WriteAllBytes does not create folders, so the save folder must exist first.
			if (!Directory.Exists(saveDir))
			{
				// ディレクトリがない場合は生成
				DebugUtil.LogInfo("Create Directory save");
				Directory.CreateDirectory(saveDir);
			}

			// バイナリ暗号化
			byte[] saveData = CalbeTia.Security.Cryptography.Encrypt(Encoding.UTF8.GetBytes(data), encryptPassword, encryptSalt);
			File.WriteAllBytes(file, saveData);
		}

		private static string LoadData(string file)
		{
			if(File.Exists(file) != true)
			{
				throw new System.IO.FileNotFoundException(string.Format("file not found. file={0}", file));
			}

			byte[] saveData = File.ReadAllBytes(file);
			// Decryption needs the same password and salt that SaveFile used.
			byte[] globalData = CalbeTia.Security.Cryptography.Decrypt(saveData, encryptPassword, encryptSalt);

			return Encoding.UTF8.GetString(globalData);
		}

		private static string GetFullPath(string file)
		{
			// Gives paths like "<persistentDataPath>/save/gamedata_003" for slot 3.
			return Path.Combine(Path.Combine(Application.persistentDataPath, dataPath), file);
		}
		// 共有データ保存
		public static void SaveGlobal(GlobalData data)
		{
			// SIOの書込み先
			string file = GetFullPath(globalFileName);
			SaveFile( file , JsonUtility.ToJson(data) );
		}

		// 共有データ読込
		public static GlobalData LoadGlobal()
		{
			// SIOの書込み先
			string file = GetFullPath(globalFileName);
			// The file's existence is checked first, so a first run gets defaults instead of
			// LoadData's FileNotFoundException.
			if (File.Exists(file))
			{
				string globalData = LoadData(file);
				GlobalData v = JsonUtility.FromJson<GlobalData>(globalData);
				return v;
			}
			else
			{
				// ファイルがない場合は新規で生成
				GlobalData g = new GlobalData();
				// Initialize is applied only to newly created data; loaded data keeps its stored
				// values.
				g.Initialize();
				return g;
			}
		}
		/// <summary>
		/// Checks the file only; its contents are not read or decrypted.
		/// </summary>
		public static bool ExistsGlobal()
		{
			// SIOの書込み先
			string file = GetFullPath(globalFileName);
			return File.Exists(file);
		}

		// ゲームデータ保存
		public static void SaveGame(int slot, GameData data)
		{
			string file = GetFullPath(string.Format(gameFileName, slot));
			SaveFile( file , JsonUtility.ToJson(data) );
		}

		// ゲームデータ読込
		public static GameData LoadGame(int slot)
		{
			string file = GetFullPath(string.Format(gameFileName, slot));
			if (File.Exists(file))
			{
				string gameData = LoadData(file);
				GameData g = JsonUtility.FromJson<GameData>(gameData);
				return g;
			}
			else
			{
				// ファイルがない場合は新規で生成
				GameData g = new GameData(slot);
				g.Initialize();
				return g;
			}
		}

		public static bool ExistsGame(int slot)
		{
			string file = GetFullPath(string.Format(gameFileName, slot));
			return File.Exists(file);
		}

		private static void RemoveGame(int slot)
		{
			string file = GetFullPath(string.Format(gameFileName, slot));
			File.Delete(file);
		}
	}
}
