/*
 * Download scene controller that first lets its view initialize and shows a random tips image. It
 * then asks AssetDownloadManager to refresh the asset bundle info, downloads every bundle in the
 * manager's diff, and moves to the home scene; if the diff is null or empty, it goes home at once.
 * Both the info check and the download retry through a confirm dialog on failure, and download
 * progress drives the view's bar.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Net;
using CalbeTia.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Download
{
	public class DownloadController : ControllerBase
	{
		private bool isUpdate;

		[SerializeField]
		private DwonloadView _view;

		private int _totalBytes;

		private int _maxDownloadCount;

		private int _progressDownloadCount;

		private List<string> _downloadNames;

		protected override string[] GetRequiredAssetBundles()
		{
			return new string[0];
		}

		protected override IEnumerator Initialize()
		{
			yield return _view.DoInitialize();
			// Range with int arguments excludes the upper bound, so tipsNum is 1 to 4 and the
			// sprite loads from Resources paths Download/1 through Download/4.
			int tipsNum = UnityEngine.Random.Range(1, 5);
			Sprite sprite = Resources.Load<Sprite>("Download/" + tipsNum);
			_view.SetImage(sprite);
			AssetDownloadManager.UpdateAssetBundleInfo(OnCheckComplete, OnCheckError);
			yield return null;
		}

		private void OnCheckError(object sender, EventArgs e)
		{
			Debug.LogError("UpdateCheckAssetBundleInfo Failed.");
			CommonDialog.ShowConfirmDialog("データの更新に失敗しました。", () =>
			{
				AssetDownloadManager.UpdateAssetBundleInfo(OnCheckComplete, OnCheckError);
			});
		}

		private void OnCheckComplete(object o, EventArgs e)
		{
			Debug.Log("UpdateCheckAssetBundleInfo Success.");
			List<AssetBundleItem> list = SingletonObject<AssetBundleManager>.Instance.DiffAssetBundle();
			if (list == null || list.Count == 0)
			{
				SceneSystemManager.ChangeScene(SceneID.HOME);
				return;
			}

			_downloadNames = new List<string>();
			foreach (AssetBundleItem item in list)
			{
				_downloadNames.Add(item.name);
				// The summed sizes are only written to the log in OnClickYes.
				_totalBytes += item.sizeBytes;
			}

			// The download starts immediately, with no prompt shown first.
			OnClickYes();
		}

		private void OnClickYes()
		{
			Debug.Log($"downloadNames {_downloadNames.Count} : dl total byte = {_totalBytes}");
			AssetDownloadManager.StartDownload(FrameworkConfigure.ASSET_BUNDLE_URL, _downloadNames.ToArray(), OnDLComplete, OnDLProgress, delegate
			{
				CommonDialog.ShowConfirmDialog("データの更新に失敗しました。", OnClickYes);
			}, false);
		}

		private void OnDLComplete(object sender, EventArgs e)
		{
			SceneSystemManager.ChangeScene(SceneID.HOME);
		}

		private void OnDLProgress(object e, DownloadProgressEventArgs args)
		{
			if (args == null)
			{
				Debug.Log("arg null ... ");
				return;
			}

			// When no byte total is reported, progress falls back to file counts, such as 3 of 10
			// files; otherwise it is measured in bytes.
			if (args.totalBytes == 0)
			{
				_view.SetDenominator((int)args.totalFileCount);
				_view.SetNumerator((int)args.doneFileCount);
			}
			else
			{
				_view.SetDenominator(args.totalBytes);
				_view.SetNumerator((int)args.totalDownloadedBytes);
			}
		}

		protected override void Release()
		{
		}
	}
}
