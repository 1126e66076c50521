/*
 * Bootstraps the framework around Unity's startup hooks and watches for pauses and exceptions.
 * Before the first scene loads, it runs framework setup and sets full screen. After that scene
 * loads, it sets up the manager singletons in a fixed order and starts the scene controller
 * coroutine. Once initialized, it republishes application pauses and turns any logged exception
 * into a critical error dialog.
 */
using UniRx;
using UnityEngine;

namespace CalbeTia.Manager
{
    /// <summary>
    ///  ゲーム全体を司る管理者です
    /// </summary>
    public class GameSystemManager : Object.SingletonMonoBehaviour<GameSystemManager>
    {
        /// <summary>
        /// Stays null until Initialize runs; it is a connected hot stream that emits only true,
        /// when the app goes into pause, and nothing on resume.
        /// </summary>
        public static IConnectableObservable<bool> OnPauseApplication;
        private static Subject<bool> onPauseSubject;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnApplicationStartBeforeSceneLoad()
        {
            FrameworkConfigure.InitializeFrameworkOnBeforeSceneLoad();
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                Screen.fullScreen = false;
            }
            else
            {
                Screen.fullScreen = true;
            }
        }

        protected override void Initialize()
        {
            onPauseSubject = new Subject<bool>();
            OnPauseApplication = onPauseSubject.AsObservable().Where(a => true == a).Publish();

            OnPauseApplication.Connect();
            Application.logMessageReceived += HandleExceptionLog;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnApplicationStartAfterSceneLoad()
        {
            FrameworkConfigure.InitializeFrameworkOnAfterSceneLoad();
            Debug.Log("OnApplicationStart SetupInstances");
            GameSystemManager.SetupInstance();
            // SceneSystemManager comes before CameraSystemManager, whose Initialize subscribes to
            // SceneSystemManager.Instance.OnLoadScene.
            SceneSystemManager.SetupInstance();
            EventSystemManager.SetupInstance();
            CameraSystemManager.SetupInstance();
            TapEffectSystemManager.SetupInstance();
            TimeSystemManager.SetupInstance();
            Observable.FromCoroutine(_ => SceneSystemManager.InitializeSceneController()).Subscribe();
        }

        private void OnApplicationPause(bool isPause)
        {
            onPauseSubject.OnNext(isPause);
        }

        private static void HandleExceptionLog(string logString, string stackTrace, LogType type)
        {
            // Only LogType.Exception entries react; logged errors and warnings do not.
            if (type == LogType.Exception)
            {
                SceneSystemManager.SetInputBlocking(false);
                CommonDialog.ShowCriticalErrorDialog(null);
            }
        }
    }
}
