/*
 * Owns the two duty canvases and runs either the start or the finish scene. Initialize creates
 * each canvas once, centres it at 1024×576, hands both to the two views and leaves them disabled
 * until a view's staging enables them. Each Play method stores the response on its view, then runs
 * StartStaging and then PlayTimeline.
 */
using UnityEngine;
using Brasatia.Common;
using System.Collections;
using Brasatia.Protocol.Garden.Dutystart;
using Brasatia.Protocol.Garden.Dutyfinish;
using System.Collections.Generic;
using System;
using DG.Tweening;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;

namespace Brasatia.Garden {
    public class DutyAdvController : MonoBehaviour {

        public DutyBaseLayerCanvas baseCanvasPref;
        public DutyDoorLayerCanvas doorCanvasPref;

        DutyBaseLayerCanvas baseCanvas;
        DutyDoorLayerCanvas doorCanvas;

        public DutyAdvStartConrtoller startView;
        public DutyAdvFinishController finishView;

        /// <summary>
        /// The null checks let Initialize run again without creating duplicate canvases. The views
        /// are rebound on every call.
        /// </summary>
        public void Initialize() {
            if (baseCanvas == null) {
                baseCanvas = Instantiate(baseCanvasPref, gameObject.transform);
                baseCanvas.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                baseCanvas.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                baseCanvas.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                baseCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 576);
            }

            if (doorCanvas == null) {
                doorCanvas = Instantiate(doorCanvasPref, gameObject.transform);
                doorCanvas.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                doorCanvas.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                doorCanvas.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                doorCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 576);
            }

            startView.SettingCanvasData(baseCanvas, doorCanvas);
            finishView.SettingCanvasData(baseCanvas, doorCanvas);

            baseCanvas.enabled = doorCanvas.enabled = false;
        }

        /// <summary>
        /// When the start scene ends, the GARDEN scene is loaded through SceneSystemManager.
        /// </summary>
        public IEnumerator PlayDutyStartAdv(ResponseGardenDutystart res) {
            startView.res = res;
            yield return startView.StartStaging();
            yield return startView.PlayTimeline();

            ReLoadScene();
        }

        /// <summary>
        /// resultAction runs only after the timeline finishes and must not be null.
        /// </summary>
        public IEnumerator PlayDutyFinishAdv(ResponseGardenDutyfinish res,Action resultAction) {
            finishView.res = res;
            yield return finishView.StartStaging();
            yield return finishView.PlayTimeline();
            resultAction();

        }

        private void ReLoadScene() {
            SceneSystemManager.ChangeScene(SceneID.GARDEN);
        }

        /// <summary>
        /// Only disables the canvases. They stay alive, so a later Initialize reuses them.
        /// </summary>
        public void EndAdv() {
            baseCanvas.enabled = doorCanvas.enabled = false;
        }

    }
}
