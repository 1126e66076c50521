/*
 * Runs scene changes behind a full-screen overlay that fades and blocks input. Initialize must run
 * before the static methods are used: it creates the notification streams, the scene-name history
 * and a persistent root canvas holding the overlay. ChangeScene records the name and announces the
 * start. It then runs Transition: block input, mark transitioning, fade out, load the scene,
 * announce the load, run the scene controller's DoInitialize, clear the flag, fade in, unblock.
 * AddScene and UnloadScene work additively, with no fade or controller initialization, and only
 * announce completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using CalbeTia.Object;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CalbeTia.Manager
{
	/// <summary>
	/// シーン管理を行うシステムクラス
	/// </summary>
	public class SceneSystemManager : SingletonMonoBehaviour<SceneSystemManager>
	{
		/// <summary>
		/// Resources path of the root canvas prefab, read in Initialize.
		/// </summary>
		public static string globalRootCanvasName = "SafeCanvasLayout";
		public SafeCanvasLayout globalRootCanvas;

		private Image overlayImage;				// オーバーレイ用画像
		private CanvasGroup overlayCanvasGroup;		// オーバーレイ用CanvasGroup

		/// <summary>
		/// シーン読み込み開始通知
		/// </summary>
		public IObservable<string> OnStartLoadScene;
		private Subject<string> onStartLoadSceneSubject;

		/// <summary>
		/// シーン読み込み終了通知
		/// </summary>
		public IObservable<string> OnLoadScene;
		private Subject<string> onLoadSceneSubject;

		/// <summary>
		/// シーン破棄通知
		/// </summary>
		public IObservable<string> OnUnloadScene;
		private Subject<string> onUnloadSceneSubject;
		
		/// <summary>
		/// Sceneトランジション中かどうか.
		/// </summary>
		/// <value><c>true</c> if is transitioning; otherwise, <c>false</c>.</value>
		public bool IsTransitioning { get; private set;}
		
		/// <summary>
		/// ロードしたシーン名リスト
		/// </summary>
		/// <value>The load scene name list.</value>
		public static List<string> LoadSceneNameList { get; private set; }

		public static IEnumerator WaitForEndTransition()
		{
			// Polls each frame until IsTransitioning clears, which happens before the fade-in
			// rather than after it.
			yield return new WaitUntil(() => !Instance.IsTransitioning);
		}
		
		protected override void Initialize()
		{
			onStartLoadSceneSubject = new Subject<string>();
			OnStartLoadScene        = onStartLoadSceneSubject.AsObservable();

			onLoadSceneSubject = new Subject<string>();
			OnLoadScene        = onLoadSceneSubject.AsObservable();

			onUnloadSceneSubject = new Subject<string>();
			OnUnloadScene        = onUnloadSceneSubject.AsObservable();

			LoadSceneNameList = new List<string>();

			// UIルートキャンバス読み込み
			this.globalRootCanvas = GameObject.Instantiate(Resources.Load<GameObject>(globalRootCanvasName)).GetComponent<SafeCanvasLayout>();
			// The root canvas survives scene loads, so the overlay under it stays across changes.
			DontDestroyOnLoad(this.globalRootCanvas.gameObject);

			// トランジションキャンバス生成
			CreateOverlayCanvas();
		}
		
		private static void CreateOverlayCanvas()
		{
			var overlayCanvasObject = GameObject.Instantiate(Resources.Load<GameObject>("UI/OverlayCanvas"), Instance.globalRootCanvas.canvasHolder);
			Instance.overlayCanvasGroup = overlayCanvasObject.GetComponent<CanvasGroup>();
			Instance.overlayImage = overlayCanvasObject.GetComponent<Image>();
			// overrideSorting lets the overlay canvas use its own sort order instead of its parent
			// canvas's.
			overlayCanvasObject.GetComponent<Canvas>().overrideSorting = true;
			GameObject.Instantiate(Resources.Load<GameObject>("UI/BrasatiaLoadingUI"), overlayCanvasObject.transform);
			DontDestroyOnLoad(overlayCanvasObject);
		}
		
		/// <summary>
		/// 暗転開始
		/// </summary>
		/// <param name="seconds"></param>
		/// <returns></returns>
		public static IEnumerator TransitionSceneFadeOut(float seconds = 0.1f)
		{
			var t = 0f;
			SetInputBlocking(true);
			while (t < seconds) {
				// Alpha rises linearly with unscaled time, so fades run even when Time.timeScale
				// is 0. Example: seconds 0.1 with 0.02 s frames raises alpha by about 0.2 per
				// frame, and it is forced to 1 afterwards. Seconds 0 skips straight to 1.
				Instance.overlayCanvasGroup.alpha = t / seconds;
				t += Time.unscaledDeltaTime;
				yield return null;
			}
			Instance.overlayCanvasGroup.alpha = 1;
		}

		/// <summary>
		/// 暗転終了
		/// </summary>
		/// <param name="seconds"></param>
		/// <returns></returns>
		public static IEnumerator TransitionSceneFadeIn(float seconds = 0.1f)
		{
			var t = 0f;
			while (t < seconds) {
				// Mirror of the fade-out; input is unblocked only after alpha reaches 0.
				Instance.overlayCanvasGroup.alpha = 1f - t / seconds;
				t += Time.unscaledDeltaTime;
				yield return null;
			}
			Instance.overlayCanvasGroup.alpha = 0;
			SetInputBlocking(false);
		}
		
		public static void SetInputBlocking(bool isBlocking)
		{
			// While a transition runs, the overlay's raycast blocking is frozen, so the fades' own
			// calls inside Transition do nothing.
			if (Instance.IsTransitioning) {
				Debug.Log("SceneSystemManager.SetInputBlocking: トランジション中につき変更不可");
				return;
			}
			Instance.overlayImage.raycastTarget = isBlocking;
		}

		public static IEnumerator Transition(Action onFadeOut)
		{
			yield return Transition(ActionCoroutine(onFadeOut), TransitionSceneFadeOut(), TransitionSceneFadeIn());
		}
		
		public static IEnumerator Transition(IEnumerator onFadeOut)
		{
			yield return Transition(onFadeOut, TransitionSceneFadeOut(), TransitionSceneFadeIn());
		}

		public static IEnumerator Transition(IEnumerator onFadeOut, IEnumerator fadeOut, IEnumerator fadeIn)
		{
			// Order matters: blocking is set before the flag, and the flag is cleared before
			// fadeIn so that fadeIn's final unblock takes effect; the last call repeats it.
			SetInputBlocking(true);
			Instance.IsTransitioning = true;
			yield return fadeOut;
			yield return onFadeOut;
			Instance.IsTransitioning = false;
			yield return fadeIn;
			SetInputBlocking(false);
		}

		private static IEnumerator ActionCoroutine(Action action)
		{
			// Runs the action synchronously on the first step, then waits one frame.
			action.Invoke();
			yield return null;
		}
		
		public static void ChangeScene(string scene, bool reload)
		{
			if (reload) {
				ChangeScene(scene);
				return;
			}
			// Without reload, a request for the already active scene is ignored, with no history
			// entry or notification.
			var activeScene = SceneManager.GetActiveScene().name;
			if (scene != activeScene) {
				ChangeScene(scene);
			}
		}

		public static void ChangeScene(string scene)
		{
			// Keeps the last two requested names. Example: [A, B] followed by ChangeScene(C) gives
			// [B, C].
			if (LoadSceneNameList.Count >= 2) {
				LoadSceneNameList.RemoveAt(0);
			}
			LoadSceneNameList.Add(scene);

			Instance.onStartLoadSceneSubject.OnNext(scene);
			// Returns at once; loading and controller initialization continue in a coroutine on
			// the manager.
			Instance.StartCoroutine(
				Transition(
					ChangeSceneAsync(scene),
					TransitionSceneFadeOut(),
					TransitionSceneFadeIn()
				)
			);
			return;
		}
		
		/// <summary>
		/// フェードインを行う
		/// </summary>
		public static IEnumerator FadeIn()
		{
			yield return Instance.overlayImage.TransitionFadeIn(0.1f);
		}

		/// <summary>
		/// フェードアウトを行う
		/// </summary>
		public static IEnumerator FadeOut()
		{
			yield return Instance.overlayImage.TransitionFadeOut(0.1f);
		}

		/// <summary>
		/// 指定したシーンを加算方式で読み込む
		/// </summary>
		/// <param name="scene"></param>
		public static void AddScene(string scene)
		{
			Instance.StartCoroutine(AddSceneAsync(scene));
		}

		/// <summary>
		/// 指定したシーンを破棄する
		/// </summary>
		/// <param name="scene"></param>
		public static void UnloadScene(string scene)
		{
			Instance.StartCoroutine(UnloadSceneAsync(scene));
		}

		/// <summary>
		/// シーン遷移を行う
		/// 読み込み完了後にシーン管理クラスの初期化を行う
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		private static IEnumerator ChangeSceneAsync(string scene)
		{
			yield return SceneManager.LoadSceneAsync(scene);
			// The load notification fires before the scene's controller has run DoInitialize.
			Instance.onLoadSceneSubject.OnNext(scene);
			
			yield return InitializeSceneController();
		}

		/// <summary>
		/// シーンの加算方式読み込みを行う
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		private static IEnumerator AddSceneAsync(string scene)
		{
			yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
			// Additive loads announce completion but initialize no controller.
			Instance.onLoadSceneSubject.OnNext(scene);
		}

		/// <summary>
		/// シーンを破棄する
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		private static IEnumerator UnloadSceneAsync(string scene)
		{
			yield return SceneManager.UnloadSceneAsync(scene);
			Instance.onUnloadSceneSubject.OnNext(scene);
		}

		/// <summary>
		/// シーンの初期化を呼び出す。
		/// </summary>
		/// <returns></returns>
		public static IEnumerator InitializeSceneController()
		{
			// Takes one ControllerBase found among loaded objects; without one, only a warning is
			// logged and the transition still finishes.
			var controller = FindObjectOfType<ControllerBase>();
			if (controller != null) {
				DebugUtil.StackLog("initialize controller:" + controller.GetType().Name);
				yield return controller.DoInitialize();
				DebugUtil.FlushLog();
			}
			else {
				Debug.LogWarning("no controller in scene.");
			}
		}
	}
}
