/*
 * Drives the title screen from login to the first game scene. TryLogin resets the SYSTEM crypt
 * behaviour and blocks input. It then picks a login object by platform type and forwards that
 * object's results through OnLogin. LoginResult plays the title voice and starts ToNextScene,
 * which fades out, prepares cache and master data, confirms and downloads the required asset
 * bundles, and then changes to the tutorial or home scene. The static helpers PrepareSystemData
 * and PrepareCacheInfo are shared with DownloadAll.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.IAP;
using CalbeTia.MVC;
using CalbeTia.Net;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Common.Master;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using CalbeTia.Manager;
using UnityEngine.Events;
using Brasatia.Protocol.Auth;

namespace Brasatia
{
	public class TitleModel : ModelBase
	{
		/// <summary>
		/// Each TryLogin call adds a subscription that forwards that attempt's results here, so
		/// OnLogin subscribers see the results of every attempt.
		/// </summary>
		private Subject<bool> onLoginSubject = new Subject<bool>();
		/// <summary>
		/// Set to false just before the scene change in ToNextScene; this class never sets it to
		/// true.
		/// </summary>
		public bool islogin;
		private static Action dum;

		public TitleModel()
		{
		}

		protected override void Release()
		{
		}

		public IObservable<bool> OnLogin
		{
			get
			{
				return onLoginSubject;
			}
		}


		/// <summary>
		/// Treats the account as new when either the stored id or the stored pass is null or empty;
		/// the log prints the id but masks the password.
		/// </summary>
		private bool IsNewAccount()
		{
			var localSaveData = LoginPlayerPrefs.LoadLoginData();
			Debug.LogFormat("saved account data: id={0} pass={1}", localSaveData.id, string.IsNullOrEmpty(localSaveData.pass) ? "(none)" : "***");
			return string.IsNullOrEmpty(localSaveData.pass) || string.IsNullOrEmpty(localSaveData.id);
		}

		/// <summary>
		/// Release builds get only the version and user id. Debug builds add the last login time,
		/// server name and URLs, the platform as a number, enum name and Unity platform, and build
		/// info. The final line has no trailing newline.
		/// </summary>
		public string CreateApplicationStatusText()
		{
			var platformType = Application.platform.ToString();
			var buf = new System.Text.StringBuilder();
			buf.AppendFormat("Version = {0}\n", Application.version);
			buf.AppendFormat("UserId = {0}\n", LoginPlayerPrefs.LoadLoginData().id);
			if (Debug.isDebugBuild)
			{
				buf.AppendFormat("最終ログイン日時={0}\n", LoginPlayerPrefs.LoadLoginData().lastLoginTime);
				buf.AppendFormat("対象サーバー={0}\n", FrameworkConfigure.ConnectingServerName);
				buf.AppendFormat("API_SERVER_URL={0}\n", FrameworkConfigure.API_SERVER_URL);
				buf.AppendFormat("EXTERNAL_DATA_URL={0}\n", FrameworkConfigure.EXTERNAL_DATA_URL);
				buf.AppendFormat("ASSET_BUNDLE_URL={0}\n", FrameworkConfigure.ASSET_BUNDLE_URL);
				buf.AppendFormat("ローカルAssetBundle使用モード={0}\n", "NO");
				buf.AppendFormat("プラットフォーム={0}:{1}:{2}\n", (int)Consts.CurrentPlatformType, Consts.CurrentPlatformType, platformType);
				buf.AppendFormat("CommitHash={0}\n", BuildInfo.commitHash);
				buf.AppendFormat("BuildTime={0}", BuildInfo.buildTime);
			}
			return buf.ToString();
		}

		public void TryLogin(string userId, string pass)
		{
			// The SYSTEM behaviour gets the default key essence and an empty token before any
			// login request is made.
			var behaviour = ProtocolManager.GetBehaviour(CryptBehaviourId.SYSTEM);
			behaviour.cryptWrapper.updateKeyEssence("default_essence");
			behaviour.RegistToken(string.Empty);
			SceneSystemManager.SetInputBlocking(true);

			// An empty userId wipes the stored login data, so the attempt runs as a fresh account.
			if (string.IsNullOrEmpty(userId))
			{
				LoginPlayerPrefs.ClearData();
			}

			ILogin instance = null;
			// Two platform types get dedicated login models; every other platform type uses
			// LoginDefaultModel.
			switch (Consts.CurrentPlatformType)
			{
				case PlatformType.ANDROID_DMM:
					instance = new LoginDmmAndroidModel();
					break;

				case PlatformType.PC_WEBGL_DMM:
					instance = new LoginDmmWebglModel();
					break;

				default:
					instance = new LoginDefaultModel();
					break;
			}

			// Subscribing before TryLogin means a result raised during that call still reaches
			// onLoginSubject.
			instance.OnLogin.Subscribe(isSuccess => onLoginSubject.OnNext(isSuccess));
			instance.TryLogin(userId, pass);
		}

		public void LoginResult()
		{
			// A partner_id of 0 in the home response is replaced with 35 before the scene moves
			// on.
			if (SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id == 0)
			{
				SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id = 35;
			}
			SoundManager.Stop(SoundType.VOICE);
			// The voice id comes from TitleController.titleHotokeId; FallbackResource's startVoice
			// is passed as the fallback clip.
			SoundManager.Play(SoundConfigure.GetCommonVoiceId(TitleController.titleHotokeId, VoiceId.ID_00301_TITLE), fallbackClip: FallbackResource.Instance.startVoice);

			SceneSystemManager.Transition(() =>
			{

			});
			// The transition callback is empty; the loading itself runs in this coroutine on the
			// main thread dispatcher.
			MainThreadDispatcher.StartCoroutine(ToNextScene());
		}

		/// <summary>
		/// Each step waits for the one before it: a 0.1 s fade-out, cache and master data,
		/// confirmation for the bundles still to download, the timed download, and the scene
		/// change.
		/// </summary>
		private IEnumerator ToNextScene()
		{

			//　タイトル画面終了
			yield return SceneSystemManager.TransitionSceneFadeOut(0.1f);

			// 設定データ取得
			yield return PrepareSystemData();

			List<string> downloadList = new List<string>();
			// Distinct drops repeated names, so for example ["a","b","a"] becomes ["a","b"] and
			// each bundle is handled once.
			string[] requiredAssetBundles = TitleController.GetTitleRequiredAssetBundles().Distinct().ToArray();
			// Only the confirmation dialog uses this list; the download step below receives the
			// full required list.
			downloadList = AssetBundleManager.GetDownloadList(requiredAssetBundles);

			// ダウンロード確認画面
			yield return AssetDownloadManager.WaitForDownloadConfirm(downloadList);

			// 必要なAssetBundleのダウンロード実行
			yield return DebugUtil.MeasureActionElapsedTime(
				AssetBundleManager.DownloadAssetBundles(requiredAssetBundles), "TitleModel.DownloadAssets:DownloadAssetBundles完了");

			islogin = false;
			SceneSystemManager.ChangeScene(GetNextSceneName());

		}

		/// <summary>
		/// ローディング時のダウンロード
		/// </summary>
		/// <returns></returns>
		public IEnumerator DownloadAll()
		{

			// サイズだけ取得する
			var dialog = CommonDialog.ShowFixedDialog("データ確認中...").GetComponent<CommonDialog>();
			// The "checking data" dialog stays up only while the cache info refreshes and is
			// destroyed before the downloads start.
			yield return PrepareCacheInfo();
			UnityEngine.Object.Destroy(dialog.gameObject);

			yield return AssetDownloadManager.DownloadAll();
		}

		private string GetNextSceneName()
		{

			// If the LINDEN tutorial flag is not cleared, the game goes to the tutorial scene;
			// otherwise it always goes home.
			if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN))
			{
				//チュートリアル
				return SceneID.TUTORIAL;
			}
			if (EventPeriodData.IsBirthday(SingletonObject<GameData>.Instance.responseHomeFirst.user.birthday))
			{
			}
			//ホーム
			return SceneID.HOME;
		}


		/// <summary>
		/// Cache info is refreshed on every call, but master data is downloaded and loaded only
		/// while MasterDataManager.Data is null, so later calls skip that work.
		/// </summary>
		public static IEnumerator PrepareSystemData()
		{

			yield return PrepareCacheInfo();

			// マスターデータが未ロードならマスターダウンロードを行う
			if (MasterDataManager.Data == null)
			{
				yield return ExternalData.DownloadIfRequired(new string[] { ExternalDataId.MASTER() }, false);
				MasterDataManager.Load();
				// Only payment products whose group_id matches the current currency group are
				// converted and registered with the store.
				IAPManager.SetupStoreData(MasterDataManager.Data.PaymentProduct
							.Where(a => a.group_id == (int)(PlatformInfo.CurrentCurrencyGroup))
							.Select(a => a.ToStoreData()).ToList());
			}
		}

		/// <summary>
		/// Updates the external-data cache, then the asset bundle info. The callback-based API
		/// becomes a coroutine by checking isDone once per frame.
		/// </summary>
		public static IEnumerator PrepareCacheInfo()
		{
			yield return ExternalData.UpdateCache();
			var isDone = false;
			AssetDownloadManager.UpdateAssetBundleInfo(
				new EventHandler((o, e) =>
				{
					Debug.Log("UpdateAssetBundleInfo Success.");
					isDone = true;
				}),
				new EventHandler((o, e) =>
				{
					// On failure isDone stays false, so the loop keeps yielding; the dialog's
					// confirm action changes to the BOOT scene.
					Debug.LogError("UpdateAssetBundleInfo Failed.");
                    CommonDialog.ShowConfirmDialog("データの更新に失敗しました。", () => { 
						SceneSystemManager.ChangeScene(SceneID.BOOT);
                    });
					return;
				}));

			while (!isDone)
			{
				yield return null;
			}
		}
	}
}
