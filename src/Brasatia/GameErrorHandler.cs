/*
 * At startup, subscribes to the asset-bundle-update event. Outside the BOOT scene it shows a
 * confirm dialog whose callback returns to BOOT; inside BOOT the event is ignored.
 */
using Brasatia.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using CalbeTia.Net;

namespace Brasatia
{
	public static class GameErrorHandler
	{
		[RuntimeInitializeOnLoadMethod]
		private static void RegisterHandler()
		{
			AssetDownloadManager.Instance.OnDetectAssetBundleUpdated.Subscribe(_ => {
				if (SceneManager.GetActiveScene().name != CalbeTia.SceneID.BOOT)
				{
					CalbeTia.CommonDialog.ShowConfirmDialog("データの更新が行われました。\nタイトル画面に戻ります。", () =>
					{
						CalbeTia.Manager.SceneSystemManager.ChangeScene(CalbeTia.SceneID.BOOT);
					});
				}
			});
		}
	}
}
