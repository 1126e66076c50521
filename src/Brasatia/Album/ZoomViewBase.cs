/*
 * Base MonoBehaviour for a zoomable picture view. It puts two canvases on the main camera and
 * wires the back, zoom-in and zoom-out buttons. It then scales whichever of iconObj, OnlyImage or
 * Image is present. SetScaleData must run before SetButton, which seeds scale from scaleData and
 * clamps each zoom step against it. SetDragMove turns per-frame pointer input into world-space
 * deltas and hands them to the virtual SetPosition. Subclasses supply the picture through SetImage
 * and the movement through SetPosition.
 */
using System;
using System.Collections;
using System.Linq;
using CalbeTia.Manager;
using CalbeTia.Object;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class ZoomViewBase<T> : MonoBehaviour
    {
        public Transform IconAnchor;
        public Image OnlyImage;
        public Image Image;
        public Button ZoomInButton;
        public Button ZoomOutbutton;
        public Button BackButton;
        public Canvas CharaCanvas;
        public Canvas UICanvas;
        protected T data;
        protected GameObject iconObj;
        protected ScaleData scaleData;
        public Action EndAction;
        public Vector3 localScale;
        public float scale = 0;
        private Camera camera;
        private bool isDragging = false;
        protected GameObject ImageObj;

        public virtual void SetScaleData(float defaultScale, float minScale, float maxScale) {
            scaleData = new ScaleData(defaultScale, minScale, maxScale);
        }

        /// <summary>
        /// Call SetScaleData first, since scale is seeded from scaleData here, and assign iconObj
        /// beforehand if it is used. The base scale is read only once, so later zooms multiply that
        /// fixed base and never compound.
        /// </summary>
        public virtual IEnumerator SetButton() {

            CharaCanvas.overrideSorting = true;
            CharaCanvas.sortingOrder = 96;
            CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            UICanvas.overrideSorting = true;
            // One above CharaCanvas, so the buttons draw over the picture.
            UICanvas.sortingOrder = 97;
            UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            BackButton.onClick.AddListener(OnBackButtonClicked);

            ZoomInButton.onClick.AddListener(() => {
                // Steps multiply, then clamp. From 1.0 with maxScale 1.1, presses give 1.05, then
                // 1.1025 cut to 1.1. A scale of 0 never changes under either button.
                scale *= 1.05f;
                if(scale > scaleData.maxScale) {
                    scale = scaleData.maxScale;
                }
                SetImageScale();
            });

            ZoomOutbutton.onClick.AddListener(() => {
                scale *= 0.95f;
                if(scale < scaleData.minScale) {
                    scale = scaleData.minScale;
                }
                SetImageScale();
            });

            if (iconObj != null) {
                localScale = iconObj.transform.localScale;

            } else if (OnlyImage != null) {
                localScale = OnlyImage.gameObject.transform.localScale;

            } else {
                localScale = Image.gameObject.transform.localScale;
            }

            // defaultScale is used as given, without clamping to minScale or maxScale.
            scale = scaleData.defaultScale;
            SetImageScale();

            yield return null;
        }

        /// <summary>
        /// All subscriptions are tied to this view's lifetime, so they stop when this view is
        /// destroyed.
        /// </summary>
        public virtual void SetDragMove() {
            // GameObject.Find returns null if nothing has this name, and the next line then
            // throws.
            var obj = GameObject.Find("Main UI Camera");
            camera = obj.GetComponent<Camera>();

            MainThreadDispatcher.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Subscribe(_ => {
                    isDragging = true;
                })
                .AddTo(this);

            MainThreadDispatcher.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0) && isDragging)
                .Subscribe(_ => {
                    isDragging = false;
                })
                .AddTo(this);


            // Vector3.zero marks frames without a drag. DistinctUntilChanged skips frames where
            // the pointer stays still, and Buffer(2, 1) pairs each position with the next. Pairs
            // touching zero are dropped, so the first and last frames of a drag send nothing. The
            // delta is previous minus current in world space: points mapping to (1,0,0) then
            // (3,0,0) give (-2,0,0).
            MainThreadDispatcher.UpdateAsObservable()
                .Select(_ => isDragging ? InputUtil.GetPointerPosition() : Vector3.zero)
                .DistinctUntilChanged()
                .Buffer(2, 1)
                .Where(a => a.First() != Vector3.zero && a.Last() != Vector3.zero)
                .Select(mousePosition => camera.ScreenToWorldPoint(mousePosition.First()) -
                    camera.ScreenToWorldPoint(mousePosition.Last())
                )
                .Subscribe(a => {
                    SetPosition(a);
                })
                .AddTo(this);
        }

        /// <summary>
        /// Receives each drag delta. The base does nothing, so nothing moves until a subclass
        /// overrides this.
        /// </summary>
        protected virtual void SetPosition(Vector3 move) {

        }

        public virtual IEnumerator SetImage() {
            yield return null;
        }

        private void OnBackButtonClicked() {
            // EndAction can still be read after DestroyImmediate because the field lives on the
            // managed object, but its handler finds this GameObject already gone.
            DestroyImmediate(gameObject);
            EndAction?.Invoke();
        }

        private void SetImageScale() {
            if (iconObj != null) {
                iconObj.transform.localScale = localScale * scale;

            } else if (OnlyImage != null && OnlyImage.IsActive()) {
                OnlyImage.gameObject.transform.localScale = localScale * scale;

            } else {
                Image.gameObject.transform.localScale = localScale * scale;
            }
        }

        public class ScaleData
        {
            public float defaultScale;
            public float minScale;
            public float maxScale;

            public ScaleData(float defaultScale, float minScale, float maxScale) {
                this.defaultScale = defaultScale;
                this.minScale = minScale;
                this.maxScale = maxScale;
            }
        }
    }
}
