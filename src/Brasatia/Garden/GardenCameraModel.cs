/*
 * Turns pointer and touch input into panning and zooming of an orthographic camera. Initialize
 * stores the camera and subscribes four per-frame streams: two set and clear isDragging, one turns
 * drag movement into MoveCamera calls, and one applies pinch zoom and then writes the zoom to the
 * camera. The shared zoom factor cameraSize is changed by ChangeCameraZoomSize and applied by
 * UpdateCameraZoom.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden {
    public class GardenCameraModel {
        private Camera camera;
        private bool isDragging;
        public readonly float CAMERA_ZOOM_MAX = 2.2f;
        public readonly float CAMERA_ZOOM_MIN = 0.5f;
        public readonly float CAMERA_ZOOM_FIRST = 1.5f;
        public readonly float DEFAULT_CAMERA_SIZE = 3.6f;
        /// <summary>
        /// Multiplier on DEFAULT_CAMERA_SIZE: the starting 1.5 gives orthographic size 5.4, and the
        /// 0.5 to 2.2 range gives 1.8 to 7.92.
        /// </summary>
        public float cameraSize = 1f;
        public GardenCameraModel() {
        }
        public void Initialize(Camera camera) {
            this.camera = camera;
            camera.orthographicSize = DEFAULT_CAMERA_SIZE;
            cameraSize = CAMERA_ZOOM_FIRST;
            // AddTo ties each subscription to the camera, so they end when its GameObject is
            // destroyed.
            MainThreadDispatcher.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0)
                    && UGUI.RaycastAll().Count == 0)
                .Subscribe(_ => isDragging = true)
                .AddTo(camera);
            MainThreadDispatcher.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0) && isDragging)
                .Subscribe(_ => isDragging = false)
                .AddTo(camera);
            // Vector3.zero marks frames with no drag, and pairs that contain it are dropped, so a
            // new drag does not jump from the last position. Previous minus current world point
            // moves the camera against the pointer.
            MainThreadDispatcher.UpdateAsObservable()
                .Select(_ => isDragging ? InputUtil.GetPointerPosition() : Vector3.zero)
                .DistinctUntilChanged()
                .Buffer(2, 1)
                .Where(a => a.First() != Vector3.zero && a.Last() != Vector3.zero)
                .Select(mousePosition =>
                    camera.ScreenToWorldPoint(mousePosition.First()) - camera.ScreenToWorldPoint(mousePosition.Last()))
                .Subscribe(a => MoveCamera(a))
                .AddTo(camera);
            MainThreadDispatcher.UpdateAsObservable()
                .Subscribe(_ => {
                    ChangeCameraZoomWithPinch();
                    UpdateCameraZoom();
                })
                .AddTo(camera);
        }
        public void MoveCamera(Vector3 move) {
            camera.transform.localPosition = new Vector3(
                Mathf.Clamp(camera.transform.localPosition.x + move.x, -10f, 10f),
                Mathf.Clamp(camera.transform.localPosition.y + move.y, -4f, 4f),
                camera.transform.localPosition.z
            );
        }
        public void UpdateCameraZoom() {
            // This is clamped again because cameraSize is public and can be set directly.
            cameraSize = Mathf.Clamp(cameraSize, CAMERA_ZOOM_MIN, CAMERA_ZOOM_MAX);
            camera.orthographicSize = DEFAULT_CAMERA_SIZE * cameraSize;
        }
        public void ChangeCameraZoomWithPinch() {
            if (Input.touches.Length == 2) {
                Touch touchZero = Input.touches[0];
                Touch touchOne = Input.touches[1];
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                float prevMaginute = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float currentMaginute = (touchZero.position - touchOne.position).magnitude;
                // A drop from 300 to 200 pixels apart gives (300 - 200) / 100 = 1, which raises
                // cameraSize and zooms out. Spreading the fingers zooms in.
                float difference = (prevMaginute - currentMaginute) / 100f;
                ChangeCameraZoomSize(difference);
            }
        }
        public void ChangeCameraZoomSize(float amount) {
            cameraSize = Mathf.Clamp(cameraSize + amount, CAMERA_ZOOM_MIN, CAMERA_ZOOM_MAX);
        }
    }
}
