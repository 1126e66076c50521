/*
 * Shows scene asset bundle loading progress. It subscribes to
 * AssetBundleManager.OnSceneAssetBundleLoadProgress to show the current file name with a
 * done/total count and to scale a bar horizontally, and Update spins an icon each frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace CalbeTia
{
	/// <summary>
	/// ローディングのデフォルトUI
	/// RESOURCESに配置して使用する
	/// </summary>
	public class DefaultLoadingUI : MonoBehaviour
	{
		[SerializeField]
		Image loadingIconImage;
		[SerializeField]
		Image loadingProgressImage;
		[SerializeField]
		UnityEngine.UI.Text loadingFileNameText;	

		/// <summary>
		/// 回転スピード
		/// </summary>
		[SerializeField]
		float rotateSpeed;

		void Start()
		{
			AssetBundleManager.OnSceneAssetBundleLoadProgress.Subscribe(
				(data) =>
				{
					if (data == null)
					{
						loadingFileNameText.text = string.Empty;
						loadingProgressImage.transform.localScale = new Vector3(0, 1, 1);
					}
					else
					{
						float percent = (float)data.doneFileCount / (float)data.totalFileCount;
						// Each event moves the bar a fifth of the way from its current x scale
						// toward the true fraction, so it eases instead of jumping; e.g. at 0.5
						// with 3 of 4 files done it becomes 0.55.
						percent = Mathf.Lerp(loadingProgressImage.transform.localScale.x, percent, 0.2f);

						loadingFileNameText.text = string.Format("{0}({1}/{2})",
							Path.GetFileName(data.file), data.doneFileCount, data.totalFileCount);
						loadingProgressImage.transform.localScale = new Vector3(percent, 1, 1);
					}
				}
			).AddTo(this);
		}


		void Update()
		{
			loadingIconImage.transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
		}
	}
}
