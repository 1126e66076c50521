using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using CalbeTia.Net;
using CalbeTia.Object;
using MessagePack;
using UniRx;
using UnityEngine;
using UnityEngine.U2D;

namespace CalbeTia
{
	/// <summary>
	/// アセットバンドル管理
	/// A bundle is named by AssetbundleID (its virtual name) and kept on disk, and in the
	/// bundle list, under its actual name: the lowercase MD5 hex of the virtual name. Bundles
	/// are downloaded from ASSET_BUNDLE_URL into AssetBundlePath, decrypted when their list
	/// entry has an iv, and loaded on first use. All state is static, so an instance made with
	/// new (SingletonObject) works as well as the scene singleton.
	/// </summary>
	public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
	{
		/// <summary>
		/// Bundles the scenes never unload, however they change.
		/// </summary>
		public static string[] persistentAssetBundleNames = new string[0];

		/// <summary>
		/// Waits for the player to accept a download of the given byte size.
		/// </summary>
		public static Func<int, IEnumerator> onWaitDownloadConfirm;

		/// <summary>
		/// Whether an atlas request is bound at once when a loaded bundle has it, or only queued.
		/// </summary>
		public static bool tryBindSpriteAtlasOnLateBindRequested = false;

		/// <summary>
		/// Atlas requests not bound yet; ProcessSpriteAtlasLateBindingRequestQueue retries them.
		/// </summary>
		public static Queue<KeyValuePair<string, Action<SpriteAtlas>>> spriteAtlasLateBindingRequestQueue = new Queue<KeyValuePair<string, Action<SpriteAtlas>>>();

		/// <summary>
		/// Bundles are read from the device only, never from a local build folder.
		/// </summary>
		public static bool isLocalAssetMode = false;

		/// <summary>
		/// 読み込み済みのアセットバンドル（仮想名がキー）
		/// </summary>
		public static Dictionary<string, AssetBundle> LoadedAssetBundles { get; } = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// Download progress of bundles; null when a download ends.
		/// </summary>
		public static IObservable<DownloadProgressEventArgs> OnSceneAssetBundleLoadProgress => onSceneAssetBundleLoadProgressSubject;
		private static Subject<DownloadProgressEventArgs> onSceneAssetBundleLoadProgressSubject = new Subject<DownloadProgressEventArgs>();

		/// <summary>
		/// The virtual name of each bundle as it is loaded.
		/// </summary>
		public IObservable<string> OnLoadedAssetBundle => onLoadedAssetBundleSubject;
		private static Subject<string> onLoadedAssetBundleSubject = new Subject<string>();

		/// <summary>
		/// アセットバンドルの保存先
		/// </summary>
		public static string AssetBundlePath => Application.persistentDataPath;

		/// <summary>
		/// Cipher of the bundle list and the bundles: AES-128 whose key is taken from the MD5 hex of
		/// FrameworkConfigure.AssetBundleCrypterKey as CryptWrapper takes it (16 characters from 8).
		/// </summary>
		public static Crypt AssetBundleCrypter
		{
			get
			{
				if (assetBundleCrypter == null)
				{
					var wrapper = new CryptWrapper(Crypt.KeySize.SIZE_128);
					wrapper.setKeyConfig(FrameworkConfigure.AssetBundleCrypterKey, 16, 8);
					assetBundleCrypter = wrapper.cryptor;
				}
				return assetBundleCrypter;
			}
		}
		private static Crypt assetBundleCrypter;

		private static SortedDictionary<string, AssetBundleItem> BundleList
		{
			get
			{
				var list = AssetDownloadManager.Instance.currentAssetBundleList;
				return list == null ? null : list.assetBundleList;
			}
		}

		#region Download
		/// <summary>
		/// Actual names of the given bundles that are in the bundle list but not on the device.
		/// A changed bundle is not on the device either: AssetDownloadManager deletes it when the
		/// new list comes.
		/// </summary>
		public static List<string> GetDownloadList(string[] names, bool byActualName = false)
		{
			var result = new List<string>();
			var list = BundleList;
			if (names == null || list == null)
			{
				return result;
			}
			foreach (var name in names)
			{
				var actualName = byActualName ? name : GetActualName(name);
				if (!list.ContainsKey(actualName))
				{
					Debug.LogWarning("AssetBundleManager: not in the asset bundle list. name=" + name);
					continue;
				}
				if (!ExistAssetBundle(actualName) && !result.Contains(actualName))
				{
					result.Add(actualName);
				}
			}
			return result;
		}

		/// <summary>
		/// Downloads the bundles that GetDownloadList gives. The size confirmation is the
		/// caller's (AssetDownloadManager.WaitForDownloadConfirm). A failed download throws.
		/// </summary>
		public static IEnumerator DownloadAssetBundles(string[] names, bool byActualName = false)
		{
			var targets = GetDownloadList(names, byActualName);
			if (targets.Count == 0)
			{
				yield break;
			}

			var isDone = false;
			var isError = false;
			AssetDownloadManager.StartDownload(FrameworkConfigure.ASSET_BUNDLE_URL, targets.ToArray(),
				(o, e) => isDone = true,
				(o, e) => onSceneAssetBundleLoadProgressSubject.OnNext(e),
				(o, e) => isError = isDone = true);
			while (!isDone)
			{
				yield return null;
			}
			onSceneAssetBundleLoadProgressSubject.OnNext(null);

			if (isError)
			{
				throw new UnityException("AssetBundle download failed.\n" + string.Join("\n", targets.ToArray()));
			}
		}

		/// <summary>
		/// Entries of the bundle list that are not on the device.
		/// </summary>
		public List<AssetBundleItem> DiffAssetBundle()
		{
			var list = BundleList;
			if (list == null)
			{
				return null;
			}
			return list.Where(a => !ExistAssetBundle(a.Key)).Select(a => a.Value).ToList();
		}

		/// <summary>
		/// キャッシュ削除: unloads every bundle and deletes the cached bundles and the bundle list,
		/// so everything is fetched again.
		/// </summary>
		public void ClearAssetBundle()
		{
			UnloadAssetBundle();
			var names = new HashSet<string>(ReadCachedAssetBundleNames());
			if (BundleList != null)
			{
				names.UnionWith(BundleList.Keys);
			}
			foreach (var actualName in names)
			{
				DeleteAssetBundle(actualName);
			}
			if (File.Exists(AssetDownloadManager.AssetBundleListPath))
			{
				File.Delete(AssetDownloadManager.AssetBundleListPath);
			}
		}

		/// <summary>
		/// Names in the bundle list saved on the device, which may not be loaded yet.
		/// </summary>
		private static IEnumerable<string> ReadCachedAssetBundleNames()
		{
			try
			{
				if (File.Exists(AssetDownloadManager.AssetBundleListPath))
				{
					var saved = LZ4MessagePackSerializer.Deserialize<AssetBundleList>(File.ReadAllBytes(AssetDownloadManager.AssetBundleListPath));
					var data = AssetBundleCrypter.Decrypt(saved.encryptedAssetBundleList, saved.iv);
					return LZ4MessagePackSerializer.Deserialize<SortedDictionary<string, AssetBundleItem>>(data).Keys.ToList();
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("AssetBundleManager: can't read the saved asset bundle list. " + e.Message);
			}
			return new string[0];
		}
		#endregion

		#region Cache files (actual names)
		public static bool ExistAssetBundle(string actualName)
		{
			return File.Exists(Path.Combine(AssetBundlePath, actualName));
		}

		public static void DeleteAssetBundle(string actualName)
		{
			foreach (var name in LoadedAssetBundles.Keys.Where(a => GetActualName(a) == actualName).ToList())
			{
				UnloadAssetBundle(name);
			}
			var path = Path.Combine(AssetBundlePath, actualName);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Whether the cached bundle can be read: it is there and decrypts with the iv of its list
		/// entry (if it has one). Always
		/// true while FrameworkConfigure.IsValidateAssetBundle is off.
		/// </summary>
		public static bool ValidateAssetBundle(string actualName)
		{
			if (!FrameworkConfigure.IsValidateAssetBundle)
			{
				return true;
			}
			try
			{
				ReadAssetBundleBytes(actualName);
				return ExistAssetBundle(actualName);
			}
			catch (Exception e)
			{
				Debug.LogWarning("AssetBundleManager: invalid asset bundle. " + actualName + " " + e.Message);
				return false;
			}
		}
		#endregion

		#region Load / Unload (virtual names)
		/// <summary>
		/// Loads the bundle if it is not loaded yet; throws when it is not on the device.
		/// </summary>
		public static AssetBundle LoadAssetBundle(string name)
		{
			AssetBundle assetBundle;
			if (LoadedAssetBundles.TryGetValue(name, out assetBundle))
			{
				return assetBundle;
			}

			var actualName = GetActualName(name);
			if (!ExistAssetBundle(actualName))
			{
				throw new UnityException("AssetBundle is not downloaded. name=" + name);
			}
			var bytes = ReadAssetBundleBytes(actualName);
			assetBundle = bytes == null
				? AssetBundle.LoadFromFile(Path.Combine(AssetBundlePath, actualName))
				: AssetBundle.LoadFromMemory(bytes);
			if (assetBundle == null)
			{
				throw new UnityException("AssetBundle load failed. name=" + name);
			}

			LoadedAssetBundles.Add(name, assetBundle);
			onLoadedAssetBundleSubject.OnNext(name);
			return assetBundle;
		}

		/// <summary>
		/// Decrypted bytes of a cached bundle, or null when its list entry has no iv (a plain
		/// bundle, read straight from the file).
		/// </summary>
		private static byte[] ReadAssetBundleBytes(string actualName)
		{
			var list = BundleList;
			AssetBundleItem item;
			if (list == null || !list.TryGetValue(actualName, out item) || item.iv == null)
			{
				return null;
			}
			return AssetBundleCrypter.Decrypt(File.ReadAllBytes(Path.Combine(AssetBundlePath, actualName)), item.iv);
		}

		public static void UnloadAssetBundle(string name)
		{
			AssetBundle assetBundle;
			if (LoadedAssetBundles.TryGetValue(name, out assetBundle))
			{
				// Assets already taken out stay usable until the scene lets them go.
				assetBundle.Unload(false);
				LoadedAssetBundles.Remove(name);
			}
		}

		/// <summary>
		/// 全アセットバンドルの解放
		/// </summary>
		public static void UnloadAssetBundle()
		{
			foreach (var assetBundle in LoadedAssetBundles.Values)
			{
				assetBundle.Unload(true);
			}
			LoadedAssetBundles.Clear();
		}

		public static T LoadAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
		{
			return LoadAssetBundle(bundleName).LoadAsset<T>(assetName);
		}

		public static IEnumerator LoadAssetAsync<T>(string bundleName, string assetName, Action<T> result) where T : UnityEngine.Object
		{
			var request = LoadAssetBundle(bundleName).LoadAssetAsync<T>(assetName);
			yield return request;
			result(request.asset as T);
		}

		/// <summary>
		/// Whether the bundle is on the device and has the asset.
		/// </summary>
		public static bool Contains(string bundleName, string assetName)
		{
			if (!LoadedAssetBundles.ContainsKey(bundleName) && !ExistAssetBundle(GetActualName(bundleName)))
			{
				return false;
			}
			try
			{
				return LoadAsset<UnityEngine.Object>(bundleName, assetName) != null;
			}
			catch (Exception e)
			{
				Debug.LogWarning("AssetBundleManager.Contains: " + e.Message);
				return false;
			}
		}
		#endregion

		#region SpriteAtlas late binding
		/// <summary>
		/// SpriteAtlasManager.atlasRequested: an atlas that a loaded sprite refers to.
		/// </summary>
		public static void EnqueueLateBindingSpriteAtlas(string tag, Action<SpriteAtlas> action)
		{
			if (tryBindSpriteAtlasOnLateBindRequested && TryBindSpriteAtlas(tag, action))
			{
				return;
			}
			spriteAtlasLateBindingRequestQueue.Enqueue(new KeyValuePair<string, Action<SpriteAtlas>>(tag, action));
		}

		/// <summary>
		/// Binds the queued requests that the scene's bundles can answer; the rest stay queued.
		/// </summary>
		public static void ProcessSpriteAtlasLateBindingRequestQueue()
		{
			var count = spriteAtlasLateBindingRequestQueue.Count;
			for (var i = 0; i < count; i++)
			{
				var request = spriteAtlasLateBindingRequestQueue.Dequeue();
				if (!TryBindSpriteAtlas(request.Key, request.Value))
				{
					spriteAtlasLateBindingRequestQueue.Enqueue(request);
				}
			}
		}

		/// <summary>
		/// Looks for the atlas in the loaded bundles, then in the current scene's bundles.
		/// </summary>
		private static bool TryBindSpriteAtlas(string tag, Action<SpriteAtlas> action)
		{
			var names = LoadedAssetBundles.Keys
				.Concat(ControllerBase.sceneManagedAssetBundleNames)
				.Concat(persistentAssetBundleNames)
				.Distinct()
				.ToList();
			foreach (var name in names)
			{
				if (!LoadedAssetBundles.ContainsKey(name) && !ExistAssetBundle(GetActualName(name)))
				{
					continue;
				}
				var atlas = LoadAsset<SpriteAtlas>(name, tag);
				if (atlas != null)
				{
					action(atlas);
					return true;
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// 実ファイル名: the lowercase MD5 hex of the virtual name, as ExternalData names its files.
		/// </summary>
		private static string GetActualName(string name)
		{
			using (var algorithm = FrameworkConfigure.AssetBundleHashAlgorithm)
			{
				return algorithm.ComputeHash(name).ToByteString().ToLower();
			}
		}
	}
}
