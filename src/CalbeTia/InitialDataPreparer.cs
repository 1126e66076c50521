/*
 * Runs at startup on iOS and copies every bundled file from StreamingAssets/IntegratedData, except
 * .meta files, into the asset bundle folder. This puts initial data in place unless the asset
 * bundle list already exists.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace CalbeTia {
	public class InitialDataPreparer {
		public static string integratedDataPath = Path.Combine(Application.streamingAssetsPath, "IntegratedData");
		
		/// <summary>
		/// 初期データの用意
		/// </summary>
		[RuntimeInitializeOnLoadMethod]
		private static void Prepare() {
			if (Application.platform != RuntimePlatform.IPhonePlayer) {
				Debug.Log("InitialDataPreparer.Prepare: Prepare skipped. required only in iOS.");
				return;
			}
			
			// Once the asset bundle list file exists, no file is copied again.
			if (File.Exists(Net.AssetDownloadManager.AssetBundleListPath)) {
				Debug.Log("InitialDataPreparer.Prepare: Prepare skipped. already exist data.");
				return;
			}

			//BuildやXcodeで正常に出力した場合にmetaファイルが出力されるため、除外する必要がある。
			var available = Directory.GetFiles(integratedDataPath).Where(a => Path.GetExtension(a) != ".meta");
			foreach (var file in available) {
				var fileName = Path.GetFileName(file);
				var distPath = Path.Combine(AssetBundleManager.AssetBundlePath, fileName);
				// Overwrite any target file left by an earlier interrupted launch.
				File.Copy(file, distPath, true);
			}

			Debug.Log("InitialDataPreparer.Prepare: Initial data prepared.");
		}
	}
}
