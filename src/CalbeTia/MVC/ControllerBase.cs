/*
 * Base for each scene's controller; its DoInitialize coroutine works out which asset bundles the
 * scene needs, unloads bundles left from earlier scenes that are no longer needed, then downloads
 * the needed ones unless in local asset mode. It then runs the subclass Initialize and signals
 * OnInitialized. The static sceneManagedAssetBundleNames list carries state between scenes: it is
 * filled from required names and bundle-load notifications, and the next controller's release pass
 * empties it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeTia.Net;
using CalbeTia.Object;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace CalbeTia.MVC
{
	/// <summary>
	/// Controller基底クラス
	/// </summary>
	public abstract class ControllerBase : MonoBehaviour
	{
		/// <summary>
		/// Static, so it outlives any one controller and is shared by all of them; it holds names
		/// to be considered for unloading on the next scene's release pass.
		/// </summary>
		public static List<string> sceneManagedAssetBundleNames = new List<string>();

		private Subject<Unit> _onInitialized = new Subject<Unit>();

		public IObservable<Unit> OnInitialized {
			get { return _onInitialized; }
		}

		protected abstract string[] GetRequiredAssetBundles();
		protected abstract IEnumerator Initialize();
		protected abstract void Release();
			
		private void OnDestroy()
		{
			Release();
		}

		public IEnumerator DoInitialize()
		{
			yield return PreInitialize();

			// バーチャルアセットバンドルロード完了後
			AssetBundleManager.Instance.OnLoadedAssetBundle.Subscribe(a =>
			{
				// Every bundle reported as loaded while this controller lives is recorded as
				// scene-managed, so bundles loaded on demand are released later too; AddTo ends
				// the subscription when this component is destroyed.
				UpdateSceneManagedAssetBundleNames(new[] { a });
			}).AddTo(this);

			var requiredVirtualAssetBundleNames = GetRequiredAssetBundles();
			if (requiredVirtualAssetBundleNames != null) {
				// Duplicates are removed; a null array stays null and means the scene requires no
				// bundles.
				requiredVirtualAssetBundleNames = requiredVirtualAssetBundleNames.Distinct().ToArray();
			}

			var downloadList	= AssetBundleManager.GetDownloadList(requiredVirtualAssetBundleNames, false);
			
			// Must run before the required names are recorded below, because it clears the whole
			// managed list after unloading.
			ReleaseUnneccsaryAssetBundles(requiredVirtualAssetBundleNames);

			if (!AssetBundleManager.isLocalAssetMode) {
				// ビルドデータと違う場合は強制リロード
				if (FrameworkConfigure.IsCheckAssetBundleChangedOnSceneLoad) {
					yield return CheckAssetBundleUpdated();
				}

				// Re-adds the required names that the release pass just cleared, so the next
				// scene's release can unload them.
				UpdateSceneManagedAssetBundleNames(requiredVirtualAssetBundleNames);

				if (AssetDownloadManager.Instance.requireDownloadDialog) {
					// The flag is reset before waiting, so the confirmation is asked at most once
					// until something sets the flag again.
					AssetDownloadManager.Instance.requireDownloadDialog = false;
					yield return AssetDownloadManager.WaitForDownloadConfirm(downloadList);
				}

				yield return DebugUtil.MeasureActionElapsedTime(
					AssetBundleManager.DownloadAssetBundles(requiredVirtualAssetBundleNames, false),
					$"ControllerBase.DoInitialize:DownloadAssetBundles完了:name={name}");

				if (FrameworkConfigure.enablePreloadAssetsBundleOnInitializeScene && requiredVirtualAssetBundleNames != null) {
					DebugUtil.MeasureActionElapsedTime(() =>
						{
							foreach (var v in requiredVirtualAssetBundleNames) {
								requiredVirtualAssetBundleNames.ToList().ForEach(_ => AssetBundleManager.LoadAssetBundle(v));
							}
						},
						"ControllerBase.DoInitialize:Preload"
					);
				}
			}

			yield return DebugUtil.MeasureActionElapsedTime(Initialize(), $"ControllerBase.DoInitialize:Initialize完了:name={name}");

			AssetBundleManager.ProcessSpriteAtlasLateBindingRequestQueue();

			// OnNext then OnCompleted: subscribers added after this point receive only completion,
			// not a value.
			_onInitialized.OnNext(Unit.Default);
			_onInitialized.OnCompleted();
		}

		/// <summary>
		/// シーンで管理するアセットバンドル名リストを更新する。
		/// </summary>
		/// <param name="requiredVirtualAssetBundleNames"></param>
		private void UpdateSceneManagedAssetBundleNames(string[] requiredVirtualAssetBundleNames)
		{
			// シーンで管理するアセットバンドル名を更新
			if (requiredVirtualAssetBundleNames != null) {
				sceneManagedAssetBundleNames.AddRange(requiredVirtualAssetBundleNames.Where(a => sceneManagedAssetBundleNames.Contains(a) == false));
			}
		}

		private IEnumerator CheckAssetBundleUpdated()
		{
			if (!FrameworkConfigure.IsAssetServerUrlAssigned) {
				Debug.Log("CheckAssetBundleUpdated: asset server url is not yet assigned. skipped.");
				yield break;
			}

			var isDone = false;
			// Scene initialization does not continue until DiffAssetBundleInfo calls back; the
			// flag is polled once per frame.
			AssetDownloadManager.DiffAssetBundleInfo(() =>
			{
				isDone = true;
			});
			while (!isDone) {
				yield return null;
			}
		}

		/// <summary>
		/// 不要になったアセットバンドルを解放する
		/// </summary>
		/// <param name="requiredVirtualBundleNames"></param>
		private void ReleaseUnneccsaryAssetBundles(string[] requiredVirtualBundleNames)
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendLine($"ReleaseUnneccsaryAssetBundles:");
			sb.AppendLine($"Managed By Scene:\n{string.Join("\n", sceneManagedAssetBundleNames.ToArray())}");
			sb.AppendLine($"Required:\n{(requiredVirtualBundleNames == null ? string.Empty : string.Join("\n", requiredVirtualBundleNames))}");
			
			foreach (var sceneManagedBundleName in sceneManagedAssetBundleNames) {
				var isPersistent = AssetBundleManager.persistentAssetBundleNames.Contains(sceneManagedBundleName);
				// True when the name is absent from the required list, or when there is no list at
				// all. Example: managed [a, b, c], required [b], persistent containing c gives: a
				// unloaded, b left loaded, c kept as persistent.
				var isRequiredOnNextScene = requiredVirtualBundleNames == null || !requiredVirtualBundleNames.Contains(sceneManagedBundleName);
				if (isRequiredOnNextScene) {
					if (isPersistent) {
						sb.AppendLine($"Persistent:{sceneManagedBundleName}");
						continue;
					}
					AssetBundleManager.UnloadAssetBundle(sceneManagedBundleName);
					sb.AppendLine($"Unload:{sceneManagedBundleName}");
				}
			}

			// Cleared whether or not entries were unloaded, so kept bundles are untracked until
			// recorded again.
			sceneManagedAssetBundleNames.Clear();
			
			Debug.Log(sb.ToString());
		}

		protected virtual IEnumerator PreInitialize()
		{
			yield return null;
		}
	}
}
