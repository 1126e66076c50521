/*
 * Shared staging for the garden duty scenes. SettingCanvasData copies the doors, characters,
 * background and panels from the two canvas layers into fields, and subclasses then run the scene
 * through StartStaging and PlayTimeline using the coroutine helpers here. Most helpers start their
 * tweens and then wait the same duration, so a caller that yields on one resumes once that
 * animation time has passed. Dialogue comes from SpecialConversationData, and GetCategory picks
 * the voice category from line order and duty type. Closing the doors can attach black copies of
 * the characters to the moving doors, so the doors carry the characters' silhouettes as they
 * close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using CalbeTia.Sound;
using DG.Tweening;
using Brasatia.HomeCharacter;
using CalbeTia;

namespace Brasatia.Garden {
    [Serializable]
    public abstract class DutyAdvBase : MonoBehaviour {

        public const string LOAD_BEFORE_IMAGE = "duty_before";
        public const string LOAD_AFTER_IMAGE = "duty_after";
        /// <summary>
        /// Doors start 768 units from the centre, with the left one negated. PlayClose moves them
        /// to ±256 by default.
        /// </summary>
        public const float DOOR_START_POS_X = 768;
        public const float DOOR_END_POS_X = 256;

        public abstract IEnumerator StartStaging();
        public abstract IEnumerator PlayTimeline();

        public DutyBaseLayerCanvas baseCanvas;
        public DutyDoorLayerCanvas doorCanvas;

        public CommonIconImage backGround;

        /// <summary>
        /// One door pair sits on the base canvas and the other on the door canvas. PositionInit and
        /// PlayClose move both pairs together, so the two layers stay aligned.
        /// </summary>
        public Image slideDoorLeftBase;
        public Image slideDoorRightBase;
        public Image slideDoorLeft;
        public Image slideDoorRight;

        public CommonIconImage leftHotoke;
        public CommonIconImage rightHotoke;
        
        public Image fadePanel;

        [SerializeField] HomeTalkWindow talkWindow;
        public HomeTalkWindow window;

        public Image dutyBackImage;

        /// <summary>
        /// Character ids for the left and right slots. FadeSwitchImage loads its bundles from these
        /// fields rather than from its image arguments, so they must be set before it runs.
        /// </summary>
        protected int hotoke1;
        protected int hotoke2;
        protected string assetBundle1;
        protected string assetBundle2;
        protected int setVoiceCategory;

        public readonly Vector3 LEFT_DOOR_START_POS = new Vector3(DOOR_START_POS_X * -1, 0, 0);
        public readonly Vector3 RIGHT_DOOR_START_POS = new Vector3(DOOR_START_POS_X, 0, 0);
        
        /// <summary>
        /// Bottom-centre anchor and pivot, so the characters stand on the bottom edge of their
        /// parent and scale around that point.
        /// </summary>
        public readonly Vector2 HOTOKE_PIVOT = new Vector2(0.5f, 0);
        public readonly Vector2 HOTOKE_ANCHOR = new Vector2(0.5f, 0);

        public readonly Vector3 WINDOW_POS = new Vector3(0f, -200f, 0f);
        public readonly Vector2 WINDOW_SIZE = new Vector2(884, 136);
        public readonly Vector2 HOTOKE_SIZE = new Vector2(600, 600);
        public readonly Vector3 GO_TO_BACK_SIZE = new Vector3(0.95f, 0.95f, 1f);

        /// <summary>
        /// CHANGING_COLOR is black at half alpha, the tint the characters end on after
        /// FadeSwitchImage. The two clear colours keep their RGB and drop alpha to 0.
        /// </summary>
        public readonly Color CHANGING_COLOR = new Color(0, 0, 0, 0.5f);
        public readonly Color FADE_OUT_BLACK_CLEAR = new Color(0, 0, 0, 0f);
        public readonly Color FADE_OUT_WHITE_CLEAR = new Color(1f, 1f, 1f, 0f);

        public readonly float SERIF_SPASE = 0.5f;

        public readonly float MAX_BLUR_VALUE = 0.007f;

        /// <summary>
        /// Every helper below reads the fields copied here, so this must run before any staging.
        /// The finish subclass calls this base version before adding its own field.
        /// </summary>
        public virtual void SettingCanvasData(DutyBaseLayerCanvas baseCanvas, DutyDoorLayerCanvas doorCanvas) {
            this.baseCanvas = baseCanvas;
            this.doorCanvas = doorCanvas;

            backGround = baseCanvas.backGround;

            slideDoorLeftBase = baseCanvas.slideDoorLeftBase;
            slideDoorRightBase = baseCanvas.slideDoorRightBase;

            leftHotoke = baseCanvas.leftHotoke;
            rightHotoke = baseCanvas.rightHotoke;


            slideDoorLeft = doorCanvas.slideDoorLeft;
            slideDoorRight = doorCanvas.slideDoorRight;

            fadePanel = doorCanvas.fadePanel;

            dutyBackImage = doorCanvas.dutyBackImage;
        }

        /// <summary>
        /// SetNativeSize uses the current sprite, so call this after the character sprites are
        /// loaded. Both door pairs return to ±768.
        /// </summary>
        protected void PositionInit() {
            leftHotoke.SetNativeSize();
            rightHotoke.SetNativeSize();


            slideDoorLeft.rectTransform.localPosition = slideDoorLeftBase.rectTransform.localPosition = LEFT_DOOR_START_POS;
            slideDoorRight.rectTransform.localPosition = slideDoorRightBase.rectTransform.localPosition = RIGHT_DOOR_START_POS;

            rightHotoke.rectTransform.anchorMax = rightHotoke.rectTransform.anchorMin = HOTOKE_ANCHOR;
            leftHotoke.rectTransform.anchorMax = leftHotoke.rectTransform.anchorMin = HOTOKE_ANCHOR;

            rightHotoke.rectTransform.pivot = leftHotoke.rectTransform.pivot = HOTOKE_PIVOT;
        }
        
        /// <summary>
        /// The values are the orderNum passed to HotokeSerifPlay. SerifPlay also reads orderNum + 1
        /// (2, 4, 6) for the speaker and voice of the second line.
        /// </summary>
        public enum SerifOrder {
            Start1=1,
            Start2=3,
            Finish=5,
        }

        /// <summary>
        /// A non-zero conversation id gives a fixed category per order: 56, 57 or 58. Otherwise
        /// Start1 gives 49, and Start2 and Finish depend on duty type 1–3. For example,
        /// conversation 0 with duty 2 and Start2 returns 52. A duty type outside 1–3, or an order
        /// outside the enum, falls through to 1.
        /// </summary>
        public virtual int GetCategory(int conversation_id, int duty_type, SerifOrder serifOrder) {
            switch (serifOrder) {
                case SerifOrder.Start1:
                    return conversation_id == 0 ? 49 : 56;
                case SerifOrder.Start2:
                    if (conversation_id != 0)
                        return 57;
                    if (duty_type == 1)
                        return 50;
                    if (duty_type == 2)
                        return 52;
                    if (duty_type == 3)
                        return 54;
                    break;
                case SerifOrder.Finish:
                    if (conversation_id != 0)
                        return 58;
                    if (duty_type == 1)
                        return 51;
                    if (duty_type == 2)
                        return 53;
                    if (duty_type == 3)
                        return 55;
                    break;
            }
            return 1;
        }


        protected virtual IEnumerator SlideIn(GameObject target,float setPosX, float moveTime = 2f) {
            target.MoveX(setPosX, moveTime);
            yield return new WaitForSeconds(moveTime);
        }

        /// <summary>
        /// Only the alpha of color is used. Anchor and pivot are reset first, so scaling and moving
        /// happen around the bottom-centre point.
        /// </summary>
        protected virtual IEnumerator HotokeGoToFade(CommonIconImage image,float moveX, Vector3 scale, Color color,float time) {

            image.rectTransform.anchorMax = image.rectTransform.anchorMin = HOTOKE_ANCHOR;
            image.rectTransform.pivot = HOTOKE_PIVOT;
            image.gameObject.ChangeScale(scale, time).setEaseOutSine();
            image.gameObject.MoveX(moveX, time).setEaseOutSine();
            image.rectTransform.ChangeAlpha(color.a, time);
            yield return new WaitForSeconds(time);
        }

        protected virtual IEnumerator ColorChange<T>(T target_obj,Color color,float moveTime) where T : Component {
            target_obj.GetComponent<Image>().RGBAChange(color, moveTime);
            yield return new WaitForSeconds(moveTime);
        }

        // for one person

        protected virtual IEnumerator HotokeSerifPlay<T>(SpecialConversationData<T> data, int orderNum,int plusOrder = 0) where T:class {
            // The category comes from orderNum alone, while the speaker and voice id use orderNum
            // + plusOrder. The second line of a pair therefore keeps the first line's category.
            int category = GetCategory(data.data.conversation_id, data.data.duty_type, (SerifOrder)orderNum);
            int hotoke = data.GetHotokeID(orderNum + plusOrder);
            SerifData serifData = new SerifData(hotoke);
            // With conversation id 0, the voice is the first entry listed for the category in the
            // speaker's SerifData. Otherwise the conversation data supplies the voice id.
            VoiceId voiceId = data.data.conversation_id == 0 ? serifData.Voice[category][0] : data.GetVoiceId(orderNum + plusOrder);
            string serifText = serifData.GetVoiceIdSerifMaster(voiceId).serif;

            window = Instantiate(talkWindow, doorCanvas.transform);
            window.transform.localScale = Vector3.one;
            window.transform.localPosition = WINDOW_POS;
            window.GetComponent<RectTransform>().sizeDelta = WINDOW_SIZE;

            SoundManager.Play(SoundConfigure.GetCommonVoiceId(hotoke, voiceId));
            window.Show(serifText, hotoke, voiceId);
            StartCoroutine(window.DoInitialize());
            // Waits until no voice is playing, then pauses SERIF_SPASE seconds before hiding the
            // window.
            yield return new WaitWhile(() => SoundManager.IsPlaying(SoundType.VOICE));

            yield return new WaitForSeconds(SERIF_SPASE);
            window.Hide();
        }

        /// <summary>
        /// For orderNum 5, this plays speakers 5 and 6, both in the Finish category, with 0.5 s
        /// gaps.
        /// </summary>
        protected virtual IEnumerator SerifPlay<T>(SpecialConversationData<T> data,int orderNum) where T : class {
            yield return HotokeSerifPlay(data, orderNum);
            yield return new WaitForSeconds(SERIF_SPASE);
            yield return HotokeSerifPlay(data, orderNum, 1);
            yield return new WaitForSeconds(SERIF_SPASE);
        }

        /// <summary>
        /// All images start changing at once, and the wait covers time once, not once per image.
        /// </summary>
        protected virtual IEnumerator TogetherFadeChange(Color to_color,float time, params Image[] images) {
            images.ToList().ForEach(each => each.RGBAChange(to_color, time));
            yield return new WaitForSeconds(time);
        }

        /// <summary>
        /// Each image gets a transparent clone parented to it, which loads the after sprite. The
        /// clone fades up to CHANGING_COLOR while the original fades out.
        /// </summary>
        protected virtual IEnumerator FadeSwitchImage(CommonIconImage hotoke1_image,CommonIconImage hotoke2_image,float time) {

            var clone1 = Instantiate(hotoke1_image, hotoke1_image.transform);
            var clone2 = Instantiate(hotoke2_image, hotoke2_image.transform);

            clone1.color = clone2.color = FADE_OUT_BLACK_CLEAR;
            clone1.rectTransform.localScale = clone2.rectTransform.localScale = Vector3.one;
            
            clone1.rectTransform.localPosition = Vector3.zero;
            clone2.rectTransform.localPosition = Vector3.zero;

            yield return clone1.Load(AssetbundleID.CHARACTER_GARDEN(hotoke1), LOAD_AFTER_IMAGE);
            yield return clone2.Load(AssetbundleID.CHARACTER_GARDEN(hotoke2), LOAD_AFTER_IMAGE);

            clone1.RGBAChange(CHANGING_COLOR, time);
            clone2.RGBAChange(CHANGING_COLOR, time);

            hotoke1_image.RGBAChange(FADE_OUT_BLACK_CLEAR, time);
            hotoke2_image.RGBAChange(FADE_OUT_BLACK_CLEAR, time);

            yield return new WaitForSeconds(time);

            // The original takes the clone's sprite and colour, so destroying the clones leaves
            // the same picture on screen.
            hotoke1_image.sprite = clone1.sprite;
            hotoke2_image.sprite = clone2.sprite;

            hotoke1_image.color = hotoke2_image.color = CHANGING_COLOR;

            Destroy(clone1.gameObject);
            Destroy(clone2.gameObject);
        } 

        public virtual IEnumerator PlayClose(float setPosX = DOOR_END_POS_X, float moveTime = 0.3f, params RectTransform[] maskObject) {

            slideDoorLeft.gameObject.MoveX(setPosX * -1, moveTime).setEaseOutSine();
            slideDoorRight.gameObject.MoveX(setPosX, moveTime).setEaseOutSine();

            slideDoorLeftBase.gameObject.MoveX(setPosX * -1, moveTime).setEaseOutSine();
            slideDoorRightBase.gameObject.MoveX(setPosX, moveTime).setEaseOutSine();

            // maskObject indices 0 and 1 follow the left character, 2 and 3 the right, and 4 and 5
            // the doors. An empty or short array passes All and then throws on indexing, which the
            // catch absorbs, so the doors still close and the wait still runs.
            if (maskObject.All(a => a != null)) {
                try {
                    StartCoroutine(maskObject[0].PlaySync(leftHotoke.rectTransform));
                    StartCoroutine(maskObject[1].PlaySync(leftHotoke.rectTransform));
                    StartCoroutine(maskObject[2].PlaySync(rightHotoke.rectTransform));
                    StartCoroutine(maskObject[3].PlaySync(rightHotoke.rectTransform));
                    StartCoroutine(maskObject[4].PlaySync(slideDoorLeft.rectTransform));
                    StartCoroutine(maskObject[5].PlaySync(slideDoorRight.rectTransform));

                } catch {
                }
            }

            yield return new WaitForSeconds(moveTime);
        }


        /// <summary>
        /// After the one-second close, the real characters are turned black and all six copies are
        /// destroyed.
        /// </summary>
        public  virtual IEnumerator DoorCloseSilhouette() {
            var leftDoorClone = Instantiate(slideDoorLeft, doorCanvas.transform);
            var rightDoorClone = Instantiate(slideDoorRight, doorCanvas.transform);
            var leftMaskOnLeftDoor = Instantiate(leftHotoke, slideDoorLeft.transform);
            var leftMaskOnRightDoor = Instantiate(leftHotoke, slideDoorRight.transform);
            var rightMaskOnRightDoor = Instantiate(rightHotoke, slideDoorRight.transform);
            var rightMaskOnLeftDoor = Instantiate(rightHotoke, slideDoorLeft.transform);
            leftMaskOnLeftDoor.color = rightMaskOnRightDoor.color = leftMaskOnRightDoor.color = rightMaskOnLeftDoor.color = Color.black;

            yield return PlayClose(moveTime:1f,maskObject: new RectTransform[] { leftMaskOnLeftDoor.rectTransform, leftMaskOnRightDoor.rectTransform, rightMaskOnRightDoor.rectTransform ,rightMaskOnLeftDoor.rectTransform, leftDoorClone.rectTransform, rightDoorClone.rectTransform });
            PlayHotokeColorChange(Color.black);

            Destroy(leftMaskOnLeftDoor.gameObject);
            Destroy(leftMaskOnRightDoor.gameObject);
            Destroy(rightMaskOnRightDoor.gameObject);
            Destroy(rightMaskOnLeftDoor.gameObject);
            Destroy(leftDoorClone.gameObject);
            Destroy(rightDoorClone.gameObject);
        }


        public virtual void PlayHotokeColorChange(Color color) {
            leftHotoke.color = rightHotoke.color = color;
        }

    }

}
