/*
 * Builds the mandala board for one rarity as up to three rings, steps 0, 1 and 2, of tappable
 * squares under cover images and level-cap images. SetUpMandala destroys the previous squares and
 * effects, then either shows an unopened board with closed story icons or opens the lowest ring
 * that still has unopened squares and binds square data to the new buttons. Taps are forwarded
 * through OnSelectSquare, whose subject Initialize creates, so Initialize must run before any
 * square can be tapped. squareObjBuffer holds the live squares of the opened ring and is shared by
 * selection, the open effect and the reset helpers.
 */
using CalbeTia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Upgrade
{
    public class MandalaBoardCircle : MonoBehaviour
    {
        /// <summary>
        /// Values match the rarity numbers 2 to 5 and are used to look up a RarityPair.
        /// </summary>
        public enum CircleRarity
        {
            Rarity_2 = 2,
            Rarity_3 = 3,
            Rarity_4 = 4,
            Rarity_5 = 5,
        }

        [Header("---レアリティごとの素材設定---")]
        [SerializeField] private List<RarityPair> rarityPair;
        /// <summary>
        /// Per-rarity settings: the small-ring cover sprite and the hotokeLevel from which the
        /// middle and large rings open, with the sprites shown until then. A rarity with no entry
        /// makes the Find in OpenMandala and CloseMandala return null and throw.
        /// </summary>
        [Serializable] private class RarityPair
        {
            public CircleRarity rarity;
            public Sprite smallCoverImage;
            public int middleLevelCapValue;
            public int largeLevelCapValue;
            public Sprite middleLevelCapImage;
            public Sprite largeLevelCapImage;
        }

        public int hotokeLevel;

        public bool OpenOK { get; private set; }

        /// <summary>
        /// Passed to CloseMandala, -1 is below every step, so every show flag is false and all
        /// covers stay on.
        /// </summary>
        private const int CLOSE_STEP = -1; // CLOSE時

        private const int SMALL_STEP = 0;
        private const int MIDDLE_STEP = 1;
        private const int LARGE_STEP = 2;

        public MandalaSquare mandalaSquarePref;

        public GameObject scalingTapObj;

        public GameObject largeCircleBg;
        public GameObject middleCircleBg;
        public GameObject smallCircleBg;
        public GameObject smallSquareHolder;
        public GameObject middleSquareHolder;
        public GameObject largeSquareHolder;

        public GameObject[] smallSquareParents;
        public GameObject[] middleSquareParents;
        public GameObject[] largeSquareParents;

        /// <summary>
        /// Null when no ring is opened; every method that reads it directly, except
        /// ChangeEffectSquare and ResetMandala, throws in that case.
        /// </summary>
        private List<MandalaSquare> squareObjBuffer;

        public Image smallCover;
        public Image smallRartyCover;
        public Image middleCover;

        public Image largeCover;

        public Sprite rarity3SmallCover;
        public Sprite rarity4SmallCover;
        public Sprite rarity5SmallCover;

        public GameObject glow;
        public GameObject openOKTextImage;

        public Image middleLevelCapImage;
        public Image largeLevelCapImage;

        public MandalaRarityBoardData boardData;

        public System.IObservable<MandalaSquareData> OnSelectSquare;
        private Subject<MandalaSquareData> _onSelectSquare;

        public CircleRarity rarity;

        /// <summary>
        /// Closed-board story icons; SetUpMandala destroys and clears them, while
        /// StopCloseSquareIcon only stops and hides them.
        /// </summary>
        private List<GameObject> effectList = new List<GameObject>();

        /// <summary>
        /// False while OpenSquareEffect runs, so taps are ignored during the open animation.
        /// </summary>
        public bool _isAnimationEffect = true;
        public void Initialize()
        {
            _onSelectSquare = new Subject<MandalaSquareData>();
            OnSelectSquare = _onSelectSquare.AsObservable();
        }

        /// <summary>
        /// Hides every cover, cap image, ring background and glow before rebuilding, so a board
        /// whose rings are all open ends with nothing shown here.
        /// </summary>
        public void SetUpMandala()
        {
            if (squareObjBuffer != null)
            {
                int count = squareObjBuffer.Count;
                for (int i = 0; i < count; i++)
                {
                    GameObject removeObj = squareObjBuffer[i].gameObject;

                    GameObject effectHolder = squareObjBuffer[i].effectHolder;
                    if (effectHolder != null)
                    {
                        Destroy(effectHolder);
                    }

                    Destroy(removeObj);
                }
                squareObjBuffer = null;
            }

            // Effects are destroyed here, and the list is emptied.
            if (effectList != null && effectList.Count > 0)
            {
                foreach (GameObject eachEffectObj in effectList)
                {
                    Destroy(eachEffectObj);
                }
                effectList.Clear();
            }

            smallCover.gameObject.SetActive(false);
            middleCover.gameObject.SetActive(false);
            largeCover.gameObject.SetActive(false);
            middleLevelCapImage.gameObject.SetActive(false);
            largeLevelCapImage.gameObject.SetActive(false);

            smallCircleBg.SetActive(false);
            middleCircleBg.SetActive(false);
            largeCircleBg.SetActive(false);

            glow.SetActive(false);
            openOKTextImage.SetActive(false);

            // Close演出(まだあくなら)
            if (!boardData.IsAllOpenCircles())
            {
                // is_open 0 means the board's open effect has not played yet: all rings stay
                // covered and only closed icons are created.
                if (boardData.Data.is_open == 0)
                {
                    // Open演出をまだしていないマンダラボードはCloseで表示
                    CloseMandala(CLOSE_STEP);

                    foreach (MandalaCircleData eachCircle in boardData.circles)
                    {
                        CreateCloseSquare(eachCircle.Data.circle_step, eachCircle.SquareDataList);
                    }
                }
                else
                {
                    // Picks the lowest circle_step among rings with unopened squares. If ring 0 is
                    // fully open and ring 1 is not, step 1 is covered, opened and bound.
                    var maxStep = boardData.circles.Where(each => !each.IsAllSquareOpen()).Min(each => each.Data.circle_step);
                    CloseMandala(maxStep);
                    OpenMandala(maxStep);
                    UpDateMandalaSquare(maxStep);
                }
            }
        }

        /// <summary>
        /// Each square's parent object name is parsed as its square id and used to find that
        /// square's data in the ring for maxStep; a parent name that is not a number makes
        /// int.Parse throw.
        /// </summary>
        private void UpDateMandalaSquare(int maxStep)
        {
            // 更新マンダラ
            List<MandalaSquareData> squares = boardData.circles.Find(each => each.Data.circle_step == maxStep).SquareDataList;

            foreach (MandalaSquare square in squareObjBuffer)
            {
                int squareID = int.Parse(square.transform.parent.gameObject.name);
                square.SetData(squares.Find(squareData => squareData.MasterData.square_id == squareID));
            }
        }

        /// <summary>
        /// Creates squares only for steps 0, 1 and 2; for any other step squareObjBuffer stays null
        /// from SetUpMandala.
        /// </summary>
        private void OpenMandala(int maxStep)
        {
            RarityPair pair = rarityPair.Find(each => each.rarity == rarity);
            bool showmiddleLevelCapImage = hotokeLevel >= pair.middleLevelCapValue;
            bool showLargeLevelCapImage = hotokeLevel >= pair.largeLevelCapValue;

            if (maxStep == SMALL_STEP)
            {
                squareObjBuffer = smallSquareParents.Select(parent => CreateSquare(parent, int.Parse(parent.name))).ToList();
            }
            if (maxStep == MIDDLE_STEP)
            {
                squareObjBuffer = middleSquareParents.Select(parent => CreateSquare(parent, int.Parse(parent.name))).ToList();
            }
            if (maxStep == LARGE_STEP)
            {
                squareObjBuffer = largeSquareParents.Select(parent => CreateSquare(parent, int.Parse(parent.name))).ToList();
            }
        }

        /// <summary>
        /// Decides which covers, cap images, square holders and ring backgrounds are visible for a
        /// step and the current hotokeLevel. For step 1 with caps 20 and 40 and hotokeLevel 30: the
        /// small and middle covers and the middle cap image are hidden, the large cover and the
        /// large cap image stay on, only the middle holder is active, and both middle and large
        /// backgrounds show.
        /// </summary>
        private void CloseMandala(int step)
        {
            bool showSmallObjs = step >= SMALL_STEP;
            bool showMiddleObjs = step >= MIDDLE_STEP;
            bool showLargeObjs = step >= LARGE_STEP && showMiddleObjs;
            RarityPair pair = rarityPair.Find(each => each.rarity == rarity);
            bool showmiddleLevelCapImage = hotokeLevel >= pair.middleLevelCapValue;
            bool showLargeLevelCapImage = hotokeLevel >= pair.largeLevelCapValue;

            // ステップとレベルキャップから、カバー素材の表示非表示を決める処理
            if ( rarity == CircleRarity.Rarity_2 )
            {
                smallCover.gameObject.SetActive(false);
            }
            else
            {
                smallRartyCover.sprite = rarityPair.Find(each => each.rarity == rarity).smallCoverImage;
                smallCover.gameObject.SetActive(!showSmallObjs);
            }

            middleCover.gameObject.SetActive(!(showMiddleObjs && showmiddleLevelCapImage));
            middleLevelCapImage.sprite = pair.middleLevelCapImage;
            middleLevelCapImage.gameObject.SetActive(!showmiddleLevelCapImage);

            largeCover.gameObject.SetActive(!(showLargeObjs && showLargeLevelCapImage));
            largeLevelCapImage.sprite = pair.largeLevelCapImage;
            largeLevelCapImage.gameObject.SetActive(!showLargeLevelCapImage);

            // Holders and covers are set before the backgrounds because the backgrounds copy their
            // activeInHierarchy, which is true only when the parent chain is active too.
            smallSquareHolder.SetActive(showSmallObjs && !showMiddleObjs);
            smallCircleBg.SetActive(smallSquareHolder.gameObject.activeInHierarchy);

            middleSquareHolder.SetActive(showMiddleObjs && showmiddleLevelCapImage && !showLargeObjs);
            middleCircleBg.SetActive(middleSquareHolder.gameObject.activeInHierarchy || middleCover.gameObject.activeInHierarchy);

            largeSquareHolder.SetActive(showLargeObjs && showLargeLevelCapImage);
            largeCircleBg.SetActive(largeSquareHolder.gameObject.activeInHierarchy || largeCover.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// The glow and its text only appear on a board that has not been opened yet, even when
        /// openOK is true.
        /// </summary>
        public void IsOpenOK(bool openOK)
        {
            OpenOK = openOK;
            glow.gameObject.SetActive(boardData.Data.is_open == 0 && openOK);
            openOKTextImage.gameObject.SetActive(boardData.Data.is_open == 0 && openOK);
        }

        private MandalaSquare CreateSquare(GameObject parent, int squareID)
        {
            var square = Instantiate(mandalaSquarePref.transform, parent.transform).GetComponent<MandalaSquare>();
            square.SquareID = squareID;
            square.parentTransform = parent.transform;
            // The handler reads square.Data when clicked, so data bound later by SetData is what
            // gets sent.
            square.button.onClick.AddListener(() =>
            {
                SelectSquare(square.Data);
            });
            square.button.SetPlaySE(SeId.ID_00003_SELECT);
            return square;
        }

        /// <summary>
        /// Highlights only the square whose SquareID matches and clears the rest, then emits the
        /// data; it throws if Initialize was never called.
        /// </summary>
        private void SelectSquare(MandalaSquareData selectData)
        {
            if (!_isAnimationEffect) { return; }
            squareObjBuffer.ForEach(each => each.Select(selectData.MasterData.square_id == each.SquareID));
            _onSelectSquare.OnNext(selectData);
        }

        /// <summary>
        /// Any step other than 0 or 1 uses the large ring. The i-th square is placed under the i-th
        /// parent, so the parent array needs at least as many entries as the list or indexing
        /// throws; an empty list leaves the holder as it was.
        /// </summary>
        private void CreateCloseSquare(int currentStep, List<MandalaSquareData> circleList)
        {
            GameObject[] targetSquareParents;
            GameObject targetHolder;

            if (currentStep == SMALL_STEP)
            {
                targetSquareParents = smallSquareParents;
                targetHolder = smallSquareHolder;
            }
            else if (currentStep == MIDDLE_STEP)
            {
                targetSquareParents = middleSquareParents;
                targetHolder = middleSquareHolder;
            }
            else
            {
                targetSquareParents = largeSquareParents;
                targetHolder = largeSquareHolder;
            }

            for (int i = 0; i < circleList.Count; i++)
            {
                MandalaSquareData eachData = circleList[i];
                CreateCloseSquareIcon(targetSquareParents[i], currentStep, eachData.MasterData.square_id, eachData.MasterData.category);
                targetHolder.SetActive(true);
            }
        }

        private void CreateCloseSquareIcon(GameObject parent, int step, int squareID, int category)
        {
            // Only category 1 squares get an icon, a story effect whose timeline starts at once
            // and which is kept in effectList for later stopping or destroying.
            if ( category == 1)
            {
                var effectPrefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.UPGRADE_MANDALA, "MandalaCloseStoryIcon");
                Transform effectObj = Instantiate(effectPrefab.transform, parent.transform);

                PlayableDirector effect = effectObj.GetComponent<PlayableDirector>();
                effect.Play();

                effectList.Add(effectObj.gameObject);
            }
        }

        public void StopCloseSquareIcon()
        {
            if ( effectList.Count <= 0){ return; }
            foreach (GameObject eachEffectObj in effectList)
            {
                PlayableDirector effect = eachEffectObj.GetComponent<PlayableDirector>();
                effect.Stop();
                eachEffectObj.SetActive(false);
            }
        }

        /// <summary>
        /// The square is matched by both square id and circle step. Selection is blocked until
        /// DoEffectKaicho finishes, and a missing square makes the call on null throw.
        /// </summary>
        public IEnumerator OpenSquareEffect(MandalaSquareData openData, Action action = null)
        {
            MandalaSquare squareData = squareObjBuffer.Find(a => a.SquareID == openData.MasterData.square_id && a.Data.MasterData.circle_step == openData.MasterData.circle_step);
            _isAnimationEffect = false;
            yield return squareData.DoEffectKaicho();
            _isAnimationEffect = true;
        }

        public void ChangeEffectSquare(bool isStop)
        {
            if (squareObjBuffer != null)
            {
                squareObjBuffer.ForEach(each => each.ChangeStateEffect(isStop));
            }
        }

        public void ResetMandala()
        {
            if (squareObjBuffer != null)
            {
                squareObjBuffer.ForEach(each => each.Select(false));
            }
        }

        /// <summary>
        /// Returns null when no live square has that id.
        /// </summary>
        public MandalaSquare GetManadalaSquare(int id)
        {
            return squareObjBuffer.Find(each => each.Data.MasterData.square_id == id);
        }
    }
}
