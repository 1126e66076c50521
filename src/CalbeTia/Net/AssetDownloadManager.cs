/*
 * Keeps the local asset bundle list in step with the server and drives file downloads.
 * StartDownload fetches the list file into persistentDataPath. LoadAssetBundleList then decrypts
 * it into currentAssetBundleList on the singleton, and size totals, cache pruning and DownloadAll
 * all read that list. FileDownloader runs each download as a coroutine on the singleton's
 * GameObject and reports through the handlers that StartDownload stores on the instance. It fills
 * a DownloadProgressEventArgs, whose GetBytesProgress turns byte or file counts into a fraction. A
 * list has to be loaded before GetDownloadSize or DownloadAll, since both index into it.
 */
using MessagePack;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UniRx;
using CalbeTia.Object;
using System.Security.Cryptography;

namespace CalbeTia.Net
{
	public class AssetDownloadManager : SingletonMonoBehaviour<AssetDownloadManager>
	{
		public static readonly string assetbundleListFileName = "assetbundle_list.json";
		public AssetBundleList currentAssetBundleList;
		public bool requireDownloadDialog;
		public event EventHandler<DownloadProgressEventArgs> onProgress;
		public event EventHandler onComplete;
		public event EventHandler onError;
		Subject<string> onDetectAssetBundleUpdatedSubject = new Subject<string>();
		/// <summary>
		/// Emits the MD5-derived token of a newer server list found by DiffAssetBundleInfo.
		/// </summary>
		public System.IObservable<string> OnDetectAssetBundleUpdated => onDetectAssetBundleUpdatedSubject;
		/// <summary>
		/// This is the same path FileDownloader writes the list to, so downloading the list
		/// overwrites this file.
		/// </summary>
		public static string AssetBundleListPath => $"{Application.persistentDataPath}/{assetbundleListFileName}";

		/// <summary>
		/// アセットバンドル情報をサーバからダウンロードし、ローカルキャッシュを削除する
		/// </summary>
		/// <param name="onComplete"></param>
		/// <param name="onError"></param>
		public static void UpdateAssetBundleInfo(EventHandler onComplete, EventHandler onError)
		{
			UnityEngine.Debug.Log("UpdateAssetBundleInfo:Start");
			// The old list is read before the download because the download overwrites the same
			// file; a missing or unreadable file yields an empty list.
			var oldAssetBundleList = LoadAssetBundleList(AssetBundleListPath);

			// forceDownload is true, so the query carries a random value instead of the cache
			// token.
			StartDownload(FrameworkConfigure.ASSET_BUNDLE_URL, new string[] { assetbundleListFileName }, (e, handler) =>
			{
				var newAssetBundleList = LoadAssetBundleList(AssetBundleListPath);
				Instance.currentAssetBundleList = newAssetBundleList;
				// The MD5 of the new list's raw bytes becomes the ?v= value for later non-forced
				// downloads, so those URLs change whenever the list changes.
				FrameworkConfigure.urlCacheToken = MD5.Create().ComputeHash(File.ReadAllBytes(AssetBundleListPath)).ToByteString();
				// This runs after currentAssetBundleList is replaced, because pruning compares the
				// old entries against it.
				DeleteUnnecessaryAssetBundleCache(oldAssetBundleList);
				UnityEngine.Debug.Log("UpdateAssetBundleInfo:Done");
				onComplete(e, handler);
			}, null, onError, true);
		}

		static void DeleteUnnecessaryAssetBundleCache(AssetBundleList oldAssetBundleList)
		{
			UnityEngine.Debug.Log("DeleteUnnecessaryAssetBundleCache");
			// With caching on, only stale bundles are removed; with caching off, every bundle in
			// the current list is deleted.
			if (FrameworkConfigure.CACHE_ASSETBUNDLE)
			{
				DeleteAllChangedAssetBundleCache(oldAssetBundleList);
			}
			else
			{
				UnityEngine.Debug.Log("DeleteUnnecessaryAssetBundleCache:no cache mode. deleting all assets.");
				DeleteAllAssetBundleCache();
			}
		}

		/// <summary>
		/// アセットバンドルの差分があるかのみ確認する
		/// アセットバンドルキャッシュは削除しない。
		/// </summary>
		/// <param name="onComplete"></param>
		public static void DiffAssetBundleInfo(Action onComplete)
		{
			UnityEngine.Debug.Log("DiffAssetBundleInfo:Start");
			var listPath = AssetBundleListPath;
			// With no local list there is nothing to compare, so it completes without downloading.
			if (!File.Exists(listPath))
			{
				onComplete();
				return;
			}
			var oldFile = File.ReadAllBytes(listPath);
			// Only the outer wrapper is deserialized and its hash compared; the encrypted inner
			// list is never decrypted here.
			var oldList = LZ4MessagePackSerializer.Deserialize<AssetBundleList>(oldFile);
			// A failed download also ends in onComplete, so callers continue either way.
			StartDownload(FrameworkConfigure.ASSET_BUNDLE_URL, new string[] { assetbundleListFileName }, (e, handler) =>
			{
				var newList = LZ4MessagePackSerializer.Deserialize<AssetBundleList>(File.ReadAllBytes(listPath));
				UnityEngine.Debug.Log("old hash="+oldList.hash+"\nnew hash="+newList.hash);
				if (oldList.hash != newList.hash)
				{
					UnityEngine.Debug.Log("DiffAssetBundleInfo:Change Detected");
					// The token is computed from the new bytes before they are overwritten.
					var newToken = MD5.Create().ComputeHash(File.ReadAllBytes(listPath)).ToByteString();
					// Writing the old bytes back leaves the local list unchanged; only the token
					// travels on through OnDetectAssetBundleUpdated.
					File.WriteAllBytes(listPath, oldFile);
					Instance.onDetectAssetBundleUpdatedSubject.OnNext(newToken);
				}
				onComplete();
			}, null, (e, handler) => onComplete(), true);
		}

		static void DeleteAllAssetBundleCache()
		{
			// Walks the current list, so bundles that are cached but missing from it are not
			// touched.
			foreach (var ab in Instance.currentAssetBundleList.assetBundleList)
			{
				AssetBundleManager.DeleteAssetBundle(ab.Key);
			}
		}

		//変更があったアセットバンドルのみキャッシュを削除する
		static void DeleteAllChangedAssetBundleCache(AssetBundleList oldAssetBundleList)
		{
			// Set when a kept bundle's IV is copied into the new list, which then has to be
			// written back to disk.
			var needIvUpdate = false;
			var debug = new System.Text.StringBuilder();
			debug.AppendLine("DeleteAllChangedAssetBundleCache:");

			var latestList = Instance.currentAssetBundleList.assetBundleList;

			//未使用のキャッシュを削除
			foreach (var old in oldAssetBundleList.assetBundleList.Where(a =>AssetBundleManager.ExistAssetBundle(a.Key)))
			{
				// Only old entries whose bundle is still cached reach here. Checks run in order
				// and the first match deletes the bundle: gone from the new list, hash changed,
				// failing validation, or switched between encrypted and plain (one IV null, the
				// other not). Keys are logged by their first eight characters, so each key needs
				// at least eight.
				if (!latestList.ContainsKey(old.Key))
				{
					debug.AppendFormat("removed:{0}...\n",old.Key.Substring(0, 8));
					AssetBundleManager.DeleteAssetBundle(old.Key);
					continue;
				}
				var latest = latestList[old.Key];
				if (latest.hash != old.Value.hash)
				{
					debug.AppendFormat("changed:{0}...\n", old.Key.Substring(0, 8));
					AssetBundleManager.DeleteAssetBundle(old.Key);
					continue;
				}

				if (!AssetBundleManager.ValidateAssetBundle(old.Key))
				{
					debug.AppendFormat("invalid assetbundle (maybe mismatched IV?). deleted. :{0}...\n", old.Key.Substring(0, 8));
					AssetBundleManager.DeleteAssetBundle(old.Key);
					continue;
				}

				if ((old.Value.iv == null) != (latest.iv == null))
				{
					debug.AppendFormat("encrypt mode changed.:{0}...\n", old.Key.Substring(0, 8));
					AssetBundleManager.DeleteAssetBundle(old.Key);
					continue;
				}

				// An unchanged bundle whose IV differs keeps its old IV in the new list so the
				// entry matches the cached file. For example, with the same hash, old IV A and new
				// IV B, the entry gets A and the list is marked for rewriting.
				if (old.Value.iv != null && !latest.iv.SequenceEqual(old.Value.iv))
				{
					debug.AppendFormat("no change. keep old iv:{0}...\n", old.Key.Substring(0, 8));
					latest.iv = old.Value.iv;
					needIvUpdate = true;
					continue;
				}
				debug.AppendFormat("no change.:{0}...\n", old.Key.Substring(0, 8));
			}

			if (needIvUpdate)
			{
				// Re-encrypts and saves the list so the kept IVs are still there on the next
				// LoadAssetBundleList.
				UpdateAssetBundleList(AssetBundleListPath, Instance.currentAssetBundleList);
			}

			debug.AppendLine("done.");
			UnityEngine.Debug.Log(debug.ToString());
		}

		public static void StartDownload(string baseUrl, string[] files, EventHandler onComplete, EventHandler<DownloadProgressEventArgs> onProgress, EventHandler onError, bool forceDownload = false)
		{
			// Handlers are held on the singleton, so a later call replaces those of an earlier
			// one.
			Instance.onComplete = onComplete;
			Instance.onProgress = onProgress;
			Instance.onError = onError;

			var list = new Dictionary<string, string>();

			// For example, file "a.bin" with token "T" gives baseUrl + "a.bin?v=T", saved to
			// persistentDataPath/a.bin.
			var requestUrl = baseUrl + "{0}?v={1}";
			var saveFilePath = Application.persistentDataPath + "/{0}";
			foreach (var f in files)
			{
				// Keys are URLs, so without forceDownload a repeated file name makes Add throw.
				list.Add(string.Format(requestUrl, f, forceDownload ? UnityEngine.Random.value.ToString() : FrameworkConfigure.urlCacheToken), string.Format(saveFilePath, f));
			}

			// One FileDownloader is reused, and each call starts another coroutine on it.
			var component = Instance.gameObject.GetComponent<FileDownloader>();

			if (component == null)
			{
				component = Instance.gameObject.AddComponent<FileDownloader>();
			}
			
			component.StartDownload(list, Instance.onComplete, Instance.onProgress, Instance.onError);
		}

		static AssetBundleList LoadAssetBundleList(string file)
		{
			try
			{
				// First the outer MessagePack wrapper is read, then its encrypted inner dictionary
				// is decrypted with the wrapper's IV and deserialized again.
				if (File.Exists(file))
				{
					var assetBundleList = LZ4MessagePackSerializer.Deserialize<AssetBundleList>(File.ReadAllBytes(file));
					var data = AssetBundleManager.AssetBundleCrypter.Decrypt(assetBundleList.encryptedAssetBundleList, assetBundleList.iv);
					assetBundleList.assetBundleList = LZ4MessagePackSerializer.Deserialize<SortedDictionary<string, AssetBundleItem>>(data);
					return assetBundleList;
				}
			}
			catch (ArgumentException e)//ファイルの中身が壊れていたてたり、暗号化キーが想定外の値で復号できなかったりすると起きる
			{
				UnityEngine.Debug.LogErrorFormat("can't read asset bundle list file. continue as blank list data. exception={0}", e);
			}
			// A missing file and an ArgumentException both fall through to an empty list; other
			// exceptions propagate.
			return new AssetBundleList();
		}

		static void UpdateAssetBundleList(string file, AssetBundleList assetBundleList)
		{


			// Mirror of LoadAssetBundleList: the inner dictionary is re-encrypted with a fresh IV,
			// which replaces the wrapper's IV before the whole wrapper is written.
			var data  = LZ4MessagePackSerializer.Serialize(assetBundleList.assetBundleList);

			assetBundleList.encryptedAssetBundleList = AssetBundleManager.AssetBundleCrypter.Encrypt(data, out var iv);
			assetBundleList.iv = iv;
			var bytes = LZ4MessagePackSerializer.Serialize(assetBundleList);
			File.WriteAllBytes(file, bytes);
		}


		//ダウンロードの確認ダイアログを表示する
		public static IEnumerator WaitForDownloadConfirm(List<string> downloadList)
		{
			// Returns at once for a null or empty list or when no confirm callback is set;
			// otherwise it yields whatever the callback returns for the byte total.
			if (downloadList == null || downloadList.Count() == 0)
			{
				yield break;
			}

			if(AssetBundleManager.onWaitDownloadConfirm == null)
			{
				yield break;
			}
			var byteSize = GetDownloadSize(downloadList);
			yield return AssetBundleManager.onWaitDownloadConfirm(byteSize);
		}


		//ダウンロードサイズを取得する
		public static int GetDownloadSize(List<string> actualNames)
		{
			// Every name has to be a key in the current list or the indexer throws; sizes are
			// summed as int.
			int byteSize = actualNames.Select(a => Instance.currentAssetBundleList.assetBundleList[a])
					.Sum(a => a.sizeBytes);
			return byteSize;
		}


		//資産すべてのアセットバンドルをダウンロードする
		public static IEnumerator DownloadAll()
		{
			//ダウンロード準備中ダイアログの表示
			var dialog = CommonDialog.ShowFixedDialog("データ確認中...").GetComponent<CommonDialog>();
			// Every bundle in the list is requested, and the true flag is passed through to
			// GetDownloadList.
			var requiredAssetBundles = Instance.currentAssetBundleList.assetBundleList.Keys.ToArray();
			var assetBundleDownloadList = AssetBundleManager.GetDownloadList(requiredAssetBundles, true);
			var assetBundleDownloadSize = AssetDownloadManager.GetDownloadSize(assetBundleDownloadList.ToList());
			var externalDataDownloadList = ExternalData.GetLackingDataNames();
			var externalDataDownloadSize = ExternalData.GetSize(externalDataDownloadList, true);
			// Sum of the bytes still needed for bundles and external data; zero means there is
			// nothing to fetch.
			int totalDownloadSize = assetBundleDownloadSize+ externalDataDownloadSize;

			//ダウンロード準備中ダイアログの消去
			UnityEngine.Object.Destroy(dialog.gameObject);

			if (totalDownloadSize == 0)
			{
				CommonDialog.ShowConfirmDialog("データは最新の状態です。");
				yield break;
			}

			//ダウンロードを実行するか確認ダイアログ
			bool? isYes = null;
			// Shifting right by 10 turns bytes into KB, so 3,145,728 >> 10 = 3,072 is shown as
			// "3,072KB".
			CommonYesNoDialog.ShowYesNoDialog($"データの一括ダウンロードを行いますか？\n通信環境のよい場所で\nWi-fi 環境でのダウンロードをお勧めします。\nサイズ:{totalDownloadSize>>10:#,##0}KB",
				() => isYes = true,
				() => isYes = false
				);
			// Polls once per frame until one of the dialog callbacks sets the answer.
			while (isYes == null)
			{
				yield return null;
			}
			if (!isYes.Value)
			{
				yield break;
			}

			
			//ダウンロード中ダイアログ
			dialog = CommonDialog.ShowFixedDialog("ダウンロード準備中...").GetComponent<CommonDialog>();
			// AddTo ties the subscription to the dialog, so destroying the dialog ends the
			// progress updates.
			AssetBundleManager.OnSceneAssetBundleLoadProgress.Subscribe(a =>
			{
				dialog.SetText(GetDownloadProgressText(a, assetBundleDownloadSize, "AssetBundle"));
			}).AddTo(dialog);

			// Bundles and external data download one after the other, each with its own dialog.
			yield return AssetBundleManager.DownloadAssetBundles(assetBundleDownloadList.ToArray(), true);
			UnityEngine.Object.Destroy(dialog.gameObject);

			dialog = CommonDialog.ShowFixedDialog("ダウンロード準備中...").GetComponent<CommonDialog>();
			ExternalData.OnDownloadProgress.Subscribe(a =>
			{
				dialog.SetText(GetDownloadProgressText(a, externalDataDownloadSize, "ExternalData"));
			}).AddTo(dialog);
			yield return ExternalData.DownloadIfRequired(externalDataDownloadList, true);
			UnityEngine.Object.Destroy(dialog.gameObject);

			CommonDialog.ShowConfirmDialog("データの一括ダウンロードが完了しました。");
		}

		static string GetDownloadProgressText(DownloadProgressEventArgs progress, int totalSize, string categoryName)
		{
			// A null progress gives null text.
			if (progress == null)
			{
				return null;
			}
			var bytesProgress = progress.GetBytesProgress();
			// For example, totalSize 2,097,152 with progress 0.5 gives "1,024/2,048KB".
			return $"ダウンロード中({categoryName})...\n{(int)(totalSize*bytesProgress)>> 10:#,##0}/{totalSize >> 10:#,##0}KB";
		}

	}

	/// <summary>
	/// Downloads [url, path] pairs one at a time, retrying network failures, and reports progress,
	/// error and completion through the handlers it is given.
	/// </summary>
	public class FileDownloader : MonoBehaviour
	{
		/// <summary>
		/// Number of attempts per file, the first one included.
		/// </summary>
		public static int retryCount = 3;

		//  失敗したら1秒待機して再ダウンロードする。
		public static float retryWaitTime = 1f;

		public void StartDownload(Dictionary<string, string> fileList, EventHandler onComplete, EventHandler<DownloadProgressEventArgs> onProgress, EventHandler onError)
		{
			// Dictionary entries become [url, path] pairs, at index 0 and 1.
			var list = new List<string[]>(fileList.Count);

			foreach (KeyValuePair<string, string> item in fileList)
			{
				var sub = new string[] { item.Key, item.Value };
				list.Add(sub);
			}
			StartCoroutine(DownloadFile(list, onProgress, onComplete, onError));
		}

		IEnumerator DownloadFile(List<string[]> downloadList, EventHandler<DownloadProgressEventArgs> onProgress,EventHandler onAllComplete,EventHandler onError)
		{
			int tempTotalDownloadedBytes = 0;
			var args = new DownloadProgressEventArgs();
			args.totalFileCount = downloadList.Count;

			// totalBytes counts only files whose name without extension is a key of the current
			// list; other files, such as the list file, add nothing to it.
			var bundleInfo = AssetDownloadManager.Instance.currentAssetBundleList;
			if (bundleInfo != null)
			{
				var paths = downloadList.Select(a => Path.GetFileNameWithoutExtension(a[1])).ToList();
				var targetBundles = bundleInfo.assetBundleList.Where(a => paths.Contains(a.Key));
				args.totalBytes = targetBundles.Sum(a => a.Value.sizeBytes);
			}

			for (int listIndex = 0; listIndex < downloadList.Count; ++listIndex)
			{
				string url = downloadList[listIndex][0];
				string filePath = downloadList[listIndex][1];
				var fileName = Path.GetFileNameWithoutExtension(filePath);
				var startTime = DateTime.Now;

				var directoryPath = new FileInfo(filePath).DirectoryName;
				if (!Directory.Exists(directoryPath))
				{
					Directory.CreateDirectory(directoryPath);
				}

				int i;
				// A network error waits retryWaitTime and tries again. A 200 saves the body and
				// moves on, while a 404 moves on without saving. Any other code reports onError
				// and stops the whole run.
				for (i = 0; i < retryCount; ++i)
				{
					using (UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get(url))
					{
						var result = request.SendWebRequest();

						args.doneFileCount = listIndex + 1;//そのときやってるファイルは実行完了したものとして送る
						args.url = url;
						args.file = filePath;

						// ダウンロードが終了するまで待機
						while (!result.isDone)
						{
							args.progress = result.progress;
							args.downloadedBytes = (int)result.webRequest.downloadedBytes;
							//ファイルが増えるごとにダウンロード済み量は増えるが、task間のファイルはcurrentAssetBundleListに存在しない
							//したがって、現在ダウンロードしているアセットバンドルのサイズを足して、合計ダウンロードサイズを求める。
							args.totalDownloadedBytes = tempTotalDownloadedBytes + args.downloadedBytes;
							onProgress?.Invoke(this, args);
							yield return null;
						}

						//ダウンロードしたものがアセットバンドルなら、合計ダウンロードサイズは、ダウンロード完了したアセットバンドルのサイズ、とみなせるので、そのサイズで補正
						//それ以外のファイルをダウンロードしている場合は、そのダウンロードサイズで補正
						if (bundleInfo != null && bundleInfo.assetBundleList.Any(a => fileName == a.Key))
						{
							tempTotalDownloadedBytes += bundleInfo.assetBundleList.Single(a => fileName == a.Key).Value.sizeBytes;
						}
						else
						{
							tempTotalDownloadedBytes += args.downloadedBytes;
						}

						// ネットワークエラーでないかチェック
						bool isNetworkError = request.isNetworkError;
						if (isNetworkError == false)
						{
							// httpレスポンスコードを取得
							long responseCode = request.responseCode;

							if (responseCode == 200L)
							{
								File.WriteAllBytes(filePath, request.downloadHandler.data);
								Debug.unityLogger.Log("download", $"url={url},file={filePath},elapsed time={(DateTime.Now - startTime).TotalMilliseconds}ms");
								
								yield return null;
								break;//リトライループから抜ける
							}
							else if (responseCode == 404L)
							{
								Debug.unityLogger.LogWarning("download", $"response code={responseCode}, url={url}");
								// A 404 leaves i below retryCount, so the file counts as done and
								// the loop goes on to the next file.
								break;//保存処理はしない
							}
							else
							{
								Debug.unityLogger.LogError("download", $"response code={responseCode}, url={url}");
								onError?.Invoke(this, EventArgs.Empty);
								yield break;
							}
						}
						else
						{
							Debug.unityLogger.LogWarning("download", $"retry download. url={url},count={i}");
							yield return new WaitForSeconds(retryWaitTime);//失敗した場合はることはあまりないので、意図的に1sec待つ。
						}
					}//のリソース先放
				}//のリトライループ完了

				// Reached only when every attempt hit a network error: with retryCount 3, attempts
				// 0, 1 and 2 fail and i ends at 3.
				if (retryCount <= i)
				{
					Debug.unityLogger.LogError("download", $"retry over. url={url}");
					onError?.Invoke(this, EventArgs.Empty);
					yield break;
				}
			}//のファイルループ完了

			// Called once after the last file, and never after an error stop.
			onAllComplete?.Invoke(this, EventArgs.Empty);
		}
	}

	public class DownloadProgressEventArgs : EventArgs
	{
		/// <summary>
		/// The counts are floats so GetBytesProgress divides without integer truncation.
		/// </summary>
		public float totalFileCount;
		public float doneFileCount;
		public string url;
		public string file;
		public float progress;//1ファイルの進捗率

		/// <summary>
		/// ファイルサイズベースのダウンロード量。0の場合、totalFileCountによるファイル数での進捗率を使用
		/// </summary>
		public int totalBytes;

		/// <summary>
		/// ファイルサイズベースのダウンロード量のうち、ダウンロード済み量
		/// </summary>
		public int totalDownloadedBytes;

		/// <summary>
		/// 現在のファイルのダウンロード量
		/// </summary>
		public int downloadedBytes;

		public float GetBytesProgress()
		{
			if (totalBytes == 0)
			{
				// For example, 1 of 4 files gives 0.25; with no files either, 0/0 in float gives
				// NaN.
				return doneFileCount / totalFileCount;
			}
			// For example, 524,288 of 2,097,152 bytes gives 0.25.
			return (float)totalDownloadedBytes / totalBytes;
		}
	}
}
