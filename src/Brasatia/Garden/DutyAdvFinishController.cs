/*
 * Stages the end of a duty. StartStaging loads the two characters and the background while
 * everything is hidden. PlayTimeline fades through black to reveal them, plays the finish dialogue
 * pair, flashes the finish images in white and closes the doors over the characters' silhouettes.
 * res must be set before StartStaging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Brasatia.Common;

using Brasatia.Protocol.Garden.Dutyfinish;
using CalbeTia.Sound;
using CalbeTia;

namespace Brasatia.Garden {
    public class DutyAdvFinishController : DutyAdvBase {

        public Image finishTextImage;

        [NonSerialized]
        public ResponseGardenDutyfinish res;
        SpecialConversationData<ResponseGardenDutyfinish> data;

        public override void SettingCanvasData(DutyBaseLayerCanvas baseCanvas, DutyDoorLayerCanvas doorCanvas) {
            base.SettingCanvasData(baseCanvas, doorCanvas);
            finishTextImage = doorCanvas.finishTextImage;

        }

        /// <summary>
        /// hotoke_ids needs at least two entries: the first is the left character and the second
        /// the right.
        /// </summary>
        public override IEnumerator StartStaging() {
            data = new SpecialConversationData<ResponseGardenDutyfinish>(res);

            backGround.enabled = leftHotoke.enabled = rightHotoke.enabled = doorCanvas.enabled = false;

            hotoke1 = res.conversation.hotoke_ids[0];
            hotoke2 = res.conversation.hotoke_ids[1];

            assetBundle1 = AssetbundleID.CHARACTER_GARDEN(hotoke1);
            assetBundle2 = AssetbundleID.CHARACTER_GARDEN(hotoke2);
    

            leftHotoke.SetNativeSize();
            rightHotoke.SetNativeSize();
            assetBundle1 = AssetbundleID.CHARACTER_GARDEN(hotoke1);
            assetBundle2 = AssetbundleID.CHARACTER_GARDEN(hotoke2);

            yield return leftHotoke.Load(assetBundle1, LOAD_AFTER_IMAGE);
            yield return rightHotoke.Load(assetBundle2, LOAD_AFTER_IMAGE);


            // Runs after loading, so SetNativeSize sizes the characters to the loaded sprites.
            PositionInit();

            yield return backGround.Load(AssetbundleID.BACKGROUND("20001"), "20001");

            baseCanvas.enabled = doorCanvas.enabled = true;
        }

        /// <summary>
        /// Fades to black over 2 s and switches the background and characters to value while
        /// hidden. It then holds 2 s, fades back over 2 s and waits 1 s, about 7 s in all.
        /// </summary>
        public IEnumerator FadeOutIn(bool value) {
            fadePanel.color = FADE_OUT_BLACK_CLEAR;
            yield return ColorChange<Image>(fadePanel, Color.black, 2f);
            backGround.enabled = leftHotoke.enabled = rightHotoke.enabled = value;
            yield return new WaitForSeconds(2);
            yield return ColorChange<Image>(fadePanel, FADE_OUT_BLACK_CLEAR, 2f);
            yield return new WaitForSeconds(1);
        }

        public override IEnumerator PlayTimeline() {
            yield return FadeOutIn(true);

            // Order 5 is SerifOrder.Finish.
            yield return SerifPlay<ResponseGardenDutyfinish>(data, 5);
            yield return new WaitForSeconds(1.0f);

            // The back image and finish text fade to white over 1 s, hold for 3 s, then fade to
            // clear.
            yield return TogetherFadeChange(Color.white, 1, dutyBackImage, finishTextImage);
            yield return new WaitForSeconds(3);
            yield return TogetherFadeChange(FADE_OUT_WHITE_CLEAR, 1, dutyBackImage, finishTextImage);
            yield return new WaitForSeconds(1.0f);
      
            yield return DoorCloseSilhouette();
            yield return new WaitForSeconds(1.0f);
        }
    }
}
