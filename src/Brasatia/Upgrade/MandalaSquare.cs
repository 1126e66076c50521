/*
 * Drives how one mandala square looks and what effect it plays, based on its MandalaSquareData.
 * SetData picks the sprite set whose type matches the master category, chooses the open, active or
 * inactive sprite and the pressed or highlighted states, lazily creates one effect object, and
 * loops the "openable" timeline for squares that can be opened. Select switches between the
 * selecting and openable timelines. DoEffectKaicho plays the opening timeline once and runs a
 * callback when playback ends. All effects share one PlayableDirector on effectHolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    public class MandalaSquare : MonoBehaviour
    {
        [Serializable]
        private class SquarePair
        {
            /// <summary>
            /// The sprite set used for squares whose category equals this type.
            /// </summary>
            public SquareType type;
            public Sprite active;
            public Sprite nonActive;
            public Sprite over;
            public Sprite open;

        }

        /// <summary>
        /// The values equal the SquareCategory constants, so casting a type to int compares
        /// directly with MasterData.category.
        /// </summary>
        private enum SquareType
        {
            scenario = SquareCategory.STORY,
            atk = SquareCategory.ATK,
            def = SquareCategory.DEF,
            cri = SquareCategory.CRI
        }

        [SerializeField]
        private List<SquarePair> squarePair;
        /// <summary>マスデータ</summary>
        public MandalaSquareData Data { get; private set; }
        public int SquareID;       // このマスのID

        public Button button;
        public Transform parentTransform;
        public Image squareImage;
        [NonSerialized] public GameObject effectHolder;

        PlayableAsset chooseableAsset = null;
        PlayableAsset selectingAsset = null;
        PlayableAsset kaichoAsset = null;

        public void SetData(MandalaSquareData value)
        {
            Data = value;

            var pair = squarePair.Find(p => (int)p.type == value.MasterData.category);
            // The three timelines are loaded only while their field is still null, so calling
            // SetData again reuses them.
            if (chooseableAsset == null) chooseableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.UPGRADE_MANDALA, "MandaraBoad_effectTimeline"); // マスⅠ
            if (selectingAsset == null) selectingAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.UPGRADE_MANDALA, "MandaraBoad_selectingTimeline"); // マスⅡ 
            if (kaichoAsset == null) kaichoAsset = AssetBundleManager.LoadAsset<PlayableAsset>(AssetbundleID.UPGRADE_MANDALA, "MandaraBoad_kaichoTimeline");             // 開放時

            if (Data.IsOpen)
            {
                squareImage.sprite = pair.open;
            }
            else
            {
                // ボタンを使用可能にするか
                squareImage.sprite = Data.IsCanOpen ? pair.active : pair.nonActive;
                var spriteState = button.spriteState;
                spriteState.pressedSprite = Data.IsCanOpen ? pair.over : null;
                spriteState.highlightedSprite = Data.IsCanOpen ? pair.over : null;
                button.spriteState = spriteState;
            }

            // The effect object is created only once per square and starts inactive; later calls
            // reuse it.
            if (!effectHolder)
            {
                // 2, 開放時演出
                var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.UPGRADE_MANDALA, "MandalaSquareEffect");
                effectHolder = Instantiate(prefab, parentTransform);
                // A world position is used so the effect lines up with the square even though it
                // is parented under parentTransform.
                effectHolder.transform.position = transform.position;
                effectHolder.SetActive(false);
            }

            // 使用可能なマスのみ
            if (Data.IsCanOpen && !Data.IsOpen)
            {
                // 「使用可能」のループ再生
                DoEffectTimeline(chooseableAsset, false);
            }
        }


        /// <summary>
        /// 選択状態を切り替える
        /// </summary>
        /// <param name="isSelected"></param>
        public void Select(bool isSelected)
        {
            // Only unopened, openable squares change sprite; SetNativeSize resizes the image to
            // the over or active sprite.
            if (!Data.IsOpen && Data.IsCanOpen)
            {
                var pair = squarePair.Find(p => (int)p.type == Data.MasterData.category);
                squareImage.sprite = isSelected ? pair.over : pair.active;
                squareImage.SetNativeSize();
            }

            // Locked unopened squares stop here, so only open squares or openable squares reach
            // the effect logic below.
            if (!Data.IsCanOpen && !Data.IsOpen) return;

            var effect = effectHolder.GetComponent<PlayableDirector>();

            // 選択演出
            if (isSelected && !Data.IsOpen)
            {
                DoEffectTimeline(selectingAsset, false);
            }
            // 使用可能なマスをタップ解除した場合、開放用ループに戻す
            else if (!Data.IsOpen && Data.IsCanOpen)
            {
                DoEffectTimeline(chooseableAsset, false);
            }
            // 使用不可のマスを選択した時の対処
            else
            {
                // After the early return, this branch is reached only for an open square, and it
                // stops the effect.
                effect.Stop();
            }
        }

        /// <summary>
        /// タイムラインを再生する
        /// </summary>
        /// <param name="asset"></param>
        private void DoEffectTimeline(PlayableAsset asset, bool isKaicho)
        {
            // Activating before Play lets the director run; the loop mode repeats the timeline
            // until it is replaced or stopped.
            effectHolder.SetActive(true);
            var director = effectHolder.GetComponent<PlayableDirector>();
            director.extrapolationMode = DirectorWrapMode.Loop;
            director.playableAsset = asset;
            director.Play();
        }



        /// <summary>
        /// 「開放」を行う時の演出
        /// </summary>
        /// <returns></returns>
        public IEnumerator DoEffectKaicho(System.Action action=null)
        {
            // Hold keeps the last frame of the opening timeline on screen instead of looping.
            var director = effectHolder.GetComponent<PlayableDirector>();
            director.playableAsset = kaichoAsset;
            director.extrapolationMode = DirectorWrapMode.Hold;
            // Waits one frame after assigning the asset before playback starts.
            yield return null;
            // 再生が終わったら開放演出をやめてコールバックを呼ぶ
            yield return director.Play(() =>
            {
                director.playableAsset = null;
                action?.Invoke();
            });
        }


        /// <summary>
        /// The default stops the effect and hides its object; false plays the current asset and
        /// shows the object.
        /// </summary>
        public void ChangeStateEffect(bool isStop = true)
        {
            var effect = effectHolder.GetComponent<PlayableDirector>();
            if (isStop) effect.Stop();
            else effect.Play();
            effectHolder.SetActive(!isStop);
        }



    }
}
