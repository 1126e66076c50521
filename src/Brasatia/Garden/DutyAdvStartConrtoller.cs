/*
 * Plays the opening cutscene of a duty with Unity coroutines. SettingCanvasData copies the start
 * text image after the base class takes the canvases, and res must be set before StartStaging
 * runs. StartStaging hides both canvases and reads the two character IDs from res. It then wraps
 * each character image in a blur material, loads both characters and background "20001", and shows
 * the canvases again. PlayTimeline then chains fades, door moves, blur tweens, dialogue steps 1
 * and 3, a flare effect and the start text, so it relies on the data and materials StartStaging
 * built.
 */
using CalbeTia;
using Cysharp.Threading.Tasks;
using Brasatia.Common;
using Brasatia.Protocol.Garden.Dutystart;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    /// <summary>
    /// ADVを流すクラス。名前、顔、セリフを流していく。
    /// addする際にはFadeの階層に入れておくと番号を参照しなくて済む。
    /// </summary>
    public class DutyAdvStartConrtoller : DutyAdvBase
    {
        public Image startTextImage;

        [SerializeField] public Material blurMaterial;
        /// <summary>ローディング前から画像を入れておきたいやつ用のプログラム</summary>
        [NonSerialized] public BlurMaterial hotoke1Material;
        /// <summary>ローディング前から画像を入れておきたいやつ用のプログラム</summary>
        [NonSerialized] public BlurMaterial hotoke2Material;

        public Image circleFlareImage;
        public Image flareImage;

        [NonSerialized] public Image aftershock;

        [NonSerialized] public ResponseGardenDutystart res;
        /// <summary>
        /// Built from res in StartStaging and read by both SerifPlay calls, so PlayTimeline must
        /// not run before StartStaging.
        /// </summary>
        SpecialConversationData<ResponseGardenDutystart> data;

        /// <summary>
        /// Base scale of both flare copies; the ping-pong tweens swing the ring to (2.3, 2.3, 1.15)
        /// and the inner flare to (1.8, 1.8, 0.9).
        /// </summary>
        readonly Vector3 FlareScale = new Vector3(2, 2, 1);

        public override void SettingCanvasData(DutyBaseLayerCanvas baseCanvas, DutyDoorLayerCanvas doorCanvas)
        {
            base.SettingCanvasData(baseCanvas, doorCanvas);
            startTextImage = doorCanvas.startTextImage;
        }

        public override IEnumerator StartStaging()
        {
            data = new SpecialConversationData<ResponseGardenDutystart>(res);
            // Both canvases stay hidden while the images load, so nothing half-loaded shows until
            // they are enabled again at the end.
            baseCanvas.enabled = doorCanvas.enabled = false;

            backGround.enabled = rightHotoke.enabled = leftHotoke.enabled = false;    //非表示

            //データ読み込み
            hotoke1 = data.GetHotokeID(1);
            hotoke2 = data.GetHotokeID(2);


            //アスペクト調整
            leftHotoke.rectTransform.sizeDelta = HOTOKE_SIZE;
            rightHotoke.rectTransform.sizeDelta = HOTOKE_SIZE;

            //ぼかしにするマテリアルかけとく
            hotoke1Material = new BlurMaterial(leftHotoke, blurMaterial);
            // These wrappers are what FadeDistance later tweens, so they must exist before
            // PlayTimeline blurs the characters.
            hotoke2Material = new BlurMaterial(rightHotoke, blurMaterial);

            assetBundle1 = AssetbundleID.CHARACTER_GARDEN(hotoke1);
            assetBundle2 = AssetbundleID.CHARACTER_GARDEN(hotoke2);

            // Loads run one after the other, left then right, and the coroutine waits for each
            // before going on.
            yield return leftHotoke.Load(assetBundle1, LOAD_BEFORE_IMAGE);
            yield return rightHotoke.Load(assetBundle2, LOAD_BEFORE_IMAGE);


            // Places the characters once loading is done; PlayTimeline calls this again, so
            // positions are reset at its start as well.
            PositionInit();

            yield return backGround.Load(AssetbundleID.BACKGROUND("20001"), "20001");

            baseCanvas.enabled = doorCanvas.enabled = true;

        }

        public override IEnumerator PlayTimeline()
        {
            //Doorは後で閉じるので使わない

            PositionInit();

            rightHotoke.color = leftHotoke.color = Color.white;

            //Back initSetting
            fadePanel.color = FADE_OUT_BLACK_CLEAR;

            // Fades to black over 2 s, shows the images while the screen is covered, waits 2 s,
            // then fades back, so the scene appears all at once.
            yield return ColorChange(fadePanel, Color.black, 2);

            backGround.enabled = rightHotoke.enabled = leftHotoke.enabled = true;

            yield return new WaitForSeconds(2);

            yield return ColorChange(fadePanel, FADE_OUT_BLACK_CLEAR, 2);

            yield return DoorCloseSilhouette();

            // On WebGL the quick door bounce is skipped and the sequence goes straight from the
            // silhouette to the blur step.
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                yield return PlayOpen(258f, 0.05f);

                yield return PlayClose(DOOR_END_POS_X, 0.3f);
            }

            // FadeDistance is not awaited; its 1.4 s blur runs alongside the awaited 1.4 s move,
            // so both finish together, and the right side starts only after the left ends.
            FadeDistance(hotoke1Material, MAX_BLUR_VALUE, 1.4f);
            yield return HotokeGoToFade(leftHotoke, leftHotoke.transform.localPosition.x + 50, GO_TO_BACK_SIZE, CHANGING_COLOR, 1.4f);

            FadeDistance(hotoke2Material, MAX_BLUR_VALUE, 1.4f);
            yield return HotokeGoToFade(rightHotoke, rightHotoke.transform.localPosition.x - 50, GO_TO_BACK_SIZE, CHANGING_COLOR, 1.4f);

            yield return new WaitForSeconds(0.4f);

            yield return SerifPlay(data, 1);

            //ここで消える
            yield return FadeSwitchImage(leftHotoke, rightHotoke, 1f);

            // Reverses the earlier step: blur back to 0, the offset undone by 50 the other way,
            // scale back to one and the tint now black.
            FadeDistance(hotoke1Material, 0, 1.5f);
            yield return HotokeGoToFade(leftHotoke, leftHotoke.transform.localPosition.x - 50, Vector3.one, UnityEngine.Color.black, 1.5f);
            FadeDistance(hotoke2Material, 0, 1.5f);
            yield return HotokeGoToFade(rightHotoke, rightHotoke.transform.localPosition.x + 50, Vector3.one, UnityEngine.Color.black, 1.5f);

            backGround.color = new Color(0.15f, 0.15f, 0.15f);

            // A copy of the background is placed under it with no sprite and tint black * 0.8,
            // which is (0, 0, 0, 0.8) because the alpha is multiplied too; it is destroyed once
            // the colours are restored.
            CommonIconImage backBase = Instantiate(backGround, backGround.transform);
            backBase.sprite = null;
            backBase.color = UnityEngine.Color.black * 0.8f;

            //演出追加
            StartCoroutine(PlayFlare(2.7f));

            //開く
            yield return PlayOpen(DOOR_START_POS_X, 1f);

            yield return ColorChange(fadePanel, Color.white, 0.9f);

            // A time of 0 sets white at once; the zero-second wait still yields one frame.
            yield return PlayHotokeColorChange(Color.white, 0);
            backGround.color = UnityEngine.Color.white;

            Destroy(backBase.gameObject);

            yield return new WaitForSeconds(0.6f);

            yield return ColorChange(fadePanel, FADE_OUT_WHITE_CLEAR, 1.3f);

            yield return SerifPlay(data, 3);

            yield return new WaitForSeconds(1f);

            // Back image and start text fade in together, stay for 3 s, then fade out together.
            yield return TogetherFadeChange(UnityEngine.Color.white, 1f, new Image[] { dutyBackImage, startTextImage });

            yield return new WaitForSeconds(3);

            yield return TogetherFadeChange(FADE_OUT_WHITE_CLEAR, 1f, new Image[] { dutyBackImage, startTextImage });

            yield return new WaitForSeconds(1f);

        }

        /// <summary>
        ///  ぼかす
        /// </summary>
        /// <param name="blur">ぼかすマテリアル</param>
        /// <param name="to_value">ぼかしの値</param>
        /// <param name="time">アニメーション時間</param>
        public void FadeDistance(BlurMaterial blur, float to_value, float time)
        {
            // The tween starts from the wrapper's current distance, so each call continues from
            // where the last one left off; callers wait on their own.
            blur.SetImage();
            LeanTween.value(blur.distance, to_value, time)
                .setOnUpdate((value) => { blur.UpdateDistance(value); });
        }

        /// <summary>
        /// 欠片を回してるシーン
        /// </summary>
        /// <param name="time"> どれくらいの時間、このシーンが続くか</param>
        public IEnumerator PlayFlare(float time)
        {
            //回る用
            //回る
            Image circleFlare = Instantiate(circleFlareImage, backGround.transform);
            // Both copies are parented to the background so they draw inside it, and PlayFlare
            // destroys them when its time runs out.
            Image flare = Instantiate(flareImage, backGround.transform);

            (flare.rectTransform.localScale, circleFlare.rectTransform.localScale) = (FlareScale, FlareScale);

            //演出追加
            try
            {
                LeanTween.scale(circleFlare.gameObject, FlareScale * 1.15f, 3f).setLoopPingPong().setEaseInOutSine();
                // The ring turns once every 50 s and the inner flare once every 30 s the other
                // way, both looping.
                LeanTween.rotateAround(circleFlare.gameObject, Vector3.forward, 360, 50).setLoopClamp();

                LeanTween.scale(flare.gameObject, FlareScale * 0.9f, 3f).setLoopPingPong().setEaseInOutSine();
                LeanTween.rotateAround(flare.gameObject, Vector3.back, 360, 30).setLoopClamp();
            }
            catch { }

            yield return new WaitForSeconds(time);

            Destroy(circleFlare.gameObject);
            Destroy(flare.gameObject);

        }

        /// <summary>
        /// ドアを開ける
        /// </summary>
        /// <param name="moveTime">ドアが動く時間</param>
        public IEnumerator PlayOpen(float setPosX = 768f, float moveTime = 0.3f)
        {
            // Left doors go to -setPosX and right doors to +setPosX; the base-layer doors move
            // with the door-layer doors so the two canvases stay lined up.
            slideDoorLeft.gameObject.MoveX(-setPosX, moveTime, true);     //左のドア移動
            slideDoorRight.gameObject.MoveX(setPosX, moveTime, true);     //右のドア移動

            slideDoorLeftBase.gameObject.MoveX(-setPosX, moveTime, true);     //左のドア移動
            slideDoorRightBase.gameObject.MoveX(setPosX, moveTime, true);     //右のドア移動

            yield return new WaitForSeconds(moveTime);
        }

        /// <summary>ホトケのフェード</summary>
        /// <param name="to_alpha">アルファ値</param>
        /// <param name="time">アニメーション時間</param>
        public IEnumerator HotokeFadeOut(float to_alpha, float time)
        {
            // Both characters fade at the same time, and the coroutine returns only after the fade
            // time.
            leftHotoke.rectTransform.ChangeAlpha(to_alpha, time);
            rightHotoke.rectTransform.ChangeAlpha(to_alpha, time);

            yield return new WaitForSeconds(time);
        }

        /// <summary>ホトケの色変え</summary>
        public IEnumerator PlayHotokeColorChange(Color color, float moveTime)
        {
            leftHotoke.ColorChange(color, moveTime);
            rightHotoke.ColorChange(color, moveTime);
            yield return new WaitForSeconds(moveTime);

        }


    }
}
