/*
 * Creates one persistent orthographic camera for UI and attaches it to scene canvases. Initialize
 * makes the camera first and then switches every screen-space canvas that lacks a camera to camera
 * space with it. The same pass reruns after each SceneSystemManager scene load, so newly loaded
 * canvases are picked up.
 */
using System.Linq;
using UniRx;
using UnityEngine;

namespace CalbeTia.Manager
{
    /// <summary>
    ///  カメラに関する制御を行うクラスです
    /// </summary>
    public class CameraSystemManager : Object.SingletonMonoBehaviour<CameraSystemManager>
    {
        public Camera mainCamera;
        public Camera particleCamera;

        protected override void Initialize()
        {
            CreateSingletonMainUICamera();
            SceneSystemManager.Instance.OnLoadScene.Subscribe(_ =>
            {
                SetCanvasRenderCamera();
            });
            SetCanvasRenderCamera();
        }

        /// <summary>
        /// フレームワークのカメラを参照させるシーン上のCanvasを探査し、カメラを設定する
        /// </summary>
        private void SetCanvasRenderCamera()
        {
            // World-space canvases and canvases that already have a camera are left alone.
            foreach (var canvas in FindObjectsOfType<Canvas>().Where(a => a.renderMode != RenderMode.WorldSpace && a.worldCamera == null))
            {
                // A leading "@" in the name keeps a canvas out of this pass.
                if (canvas.name.StartsWith("@"))
                {
                    Debug.Log("CameraSystemManager:" + canvas.name + "をFWカメラ管理下から除外(理由:頭文字が@)");
                    continue;
                }
                Debug.Log("CameraSystemManager:" + canvas.name + "をFWカメラ管理下に変更");
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = mainCamera;
            }
        }

        private void CreateSingletonMainUICamera()
        {
            GameObject camObj = new GameObject("Main UI Camera");
            Camera mainCam = camObj.AddComponent<Camera>();
            mainCam.tag = "MainCamera";
            // Clearing only depth keeps what earlier cameras drew, so the UI renders on top of it.
            mainCam.clearFlags = CameraClearFlags.Depth;
            // Only the UI layer is drawn; e.g. layer 5 gives mask 1 << 5 = 32.
            mainCam.cullingMask = 1 << LayerMask.NameToLayer("UI");
            mainCam.orthographic = true;
            mainCam.nearClipPlane = 0.0f;
            camObj.AddComponent<AudioListener>();
            DontDestroyOnLoad(camObj);
            this.mainCamera = mainCam;
        }
    }
}
