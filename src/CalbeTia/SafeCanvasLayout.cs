/*
 * Fits a UI holder with a fixed reference resolution into the device safe area. Refresh reads the
 * safe area and screen size, turns the safe area into normalised anchors, then scales the holder
 * uniformly to fit and centres it there. On a device the values come from Screen; in the editor
 * they come from a simulated device chosen by the Game view resolution, and Update reruns Refresh
 * whenever that resolution string changes. The CanvasScaler's reference resolution sets the
 * holder's unscaled size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(CanvasScaler))]
    [DisallowMultipleComponent]
    public class SafeCanvasLayout : MonoBehaviour
    {
        [Header("SafeAreaを確認する場合は")]
        [Space(-10)]
        [Header("GameViewの解像度設定を実機に合わせてから")]
        [Space(-10)]
        [Header("GameViewのサイズを少し変更してください")]
        public RectTransform canvasHolder;

        private CanvasScaler scaler;
        private string oldResolution;

        private SafeAreaData.DeviceId simulatingDeviceId;

        /// <summary>
        /// Example: a 1125 by 2436 screen with safe area (0, 102, 1125, 2202) gives anchorMin (0,
        /// 0.042) and anchorMax (1, 0.946).
        /// </summary>
        private void ApplySafeArea(Rect safeArea, Rect screen)
        {
            // Zeroing position and size first makes the holder's rect exactly the anchored
            // safe-area region when it is read for the scale below.
            canvasHolder.anchoredPosition = Vector2.zero;
            canvasHolder.sizeDelta = Vector2.zero;

            // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
            Vector2 anchorMin = safeArea.position;
            Vector2 anchorMax = safeArea.position + safeArea.size;
            anchorMin.x /= screen.width;
            anchorMin.y /= screen.height;
            anchorMax.x /= screen.width;
            anchorMax.y /= screen.height;
            canvasHolder.anchorMax = anchorMax;
            canvasHolder.anchorMin = anchorMin;

            // Calc scale
            float scale = Mathf.Min(canvasHolder.rect.width / scaler.referenceResolution.x, canvasHolder.rect.height / scaler.referenceResolution.y);
            canvasHolder.localScale = Vector3.one * scale;
            canvasHolder.sizeDelta = scaler.referenceResolution;

            // Collapsing both anchors to the safe area's centre makes sizeDelta the full size, so
            // the scaled, reference-sized holder sits centred in the safe area.
            Vector2 anchor = (anchorMin + anchorMax) / 2f;
            canvasHolder.anchorMax = anchor;
            canvasHolder.anchorMin = anchor;
        }

        void Start()
        {
            Refresh();
        }
        void Update()
        {
            if (Application.isEditor == true && oldResolution != GameViewResolution)
            {
                oldResolution = GameViewResolution;
                Refresh();
            }
        }
        private void Refresh()
        {
            if (canvasHolder == null)
            {
                return;
            }

            if (scaler == null)
            {
                scaler = GetComponent<CanvasScaler>();
            }

            DetectError();
            // Must run before GetSafeArea and GetScreenSize, because both read simulatingDeviceId
            // in the editor.
            SetSimulationDeviceId();

            ApplySafeArea(GetSafeArea(), GetScreenSize());
        }

        private void DetectError()
        {
            if (scaler.uiScaleMode != CanvasScaler.ScaleMode.ScaleWithScreenSize)
            {
                // Only logs the problem; Refresh carries on with the current scaler settings.
                Debug.LogError("Set canvas scaler uiScaleMode to ScaleWithScreenSize.", scaler);
            }
            if (scaler.screenMatchMode != CanvasScaler.ScreenMatchMode.Expand)
            {
                Debug.LogError("Set canvas scaler screen match mode to Expand.", scaler);
            }
        }
        private Rect GetSafeArea()
        {
            if (Application.isEditor == false)
            {
                return Screen.safeArea;
            }

            // A resolution with no matching simulated device falls back to the whole reference
            // resolution as the safe area.
            if (SafeAreaData.SimulatableDeviceList.ContainsKey(this.simulatingDeviceId) == false)
            {
                return new Rect(0, 0, scaler.referenceResolution.x, scaler.referenceResolution.y);
            }
            else
            {
                return SafeAreaData.SimulatableDeviceList[this.simulatingDeviceId].safeArea;
            }
        }
        private Rect GetScreenSize()
        {
            if (Application.isEditor == false)
            {
                return new Rect(0, 0, Screen.width, Screen.height);
            }

            string[] resolutionValues = GameViewResolution.Split('x');
            // When simulation is cancelled, the reference resolution is used as the screen size.
            if (this.simulatingDeviceId == SafeAreaData.DeviceId.SimulatingCanceled)
            {
                return new Rect(0, 0, scaler.referenceResolution.x, scaler.referenceResolution.y);
            }
            else
            {
                return new Rect(0, 0, int.Parse(resolutionValues[0]), int.Parse(resolutionValues[1]));
            }
        }

        private void SetSimulationDeviceId()
        {
            if (Application.isEditor == false)
            {
                return;
            }

            string[] resolutionValues = GameViewResolution.Split('x');
            this.simulatingDeviceId = SafeAreaData.GetDeviceId(new Vector2Int(int.Parse(resolutionValues[0]), int.Parse(resolutionValues[1])));
        }
        private string GameViewResolution
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
