/*
 * Shows one party member on the result screen: name, three-digit level sprites, exp gauge, taint
 * gauge, an MVH effect and any event-limited effect. Initialize hides the MVH, level-up and
 * timeline objects. Bind then fills them from a ResultCharData. When levels were gained, Bind
 * plays the level-up timeline once per level and advances the digit sprites each time before
 * showing the final exp ratio. changeImage turns a level into three digit sprites.
 */
using System.Collections;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /*
     *  リザルトメンバー表示
     */
    public class ResultMemberView : ViewBase
    {
        public Image baseImage; // 背景
        public Image elementImage; // 属性画像
        public Slider expGauge; // 経験値ゲージ
        public Image expNumImage100; // レベル表示(3桁)
        public Image expNumImage10; // レベル表示（2桁）
        public Image expNumImage1; // レベル表示（1桁）
        public Image faceImage; // 表情
        public Image taintGaugeImage; // 汚れゲージ
        public Image taintImage; // 汚れ状態アイコン
        public Image typeImage; // クラスアイコン
        public Text nameText; // 名前
        public Text taintText; // 汚れ状態テキスト
        public Toggle leaderToggle;
        public GameObject mvhGameObject; //）周回MVPエフェクト
        public Image lvUpAnimator;
        public Transform limitedEffectHolder;
        public PlayableDirector levelUpDirector;

        protected override IEnumerator Initialize()
        {
            mvhGameObject.SetActive(false);
            lvUpAnimator.gameObject.SetActive(false);
            levelUpDirector.gameObject.SetActive(false);
            yield return null;
        }

        public void SetAsMVH()
        {
            mvhGameObject.SetActive(true);
        }

        public void SetLvUp()
        {
            lvUpAnimator.gameObject.SetActive(true);
        }


        /// <summary>
        /// Activates the timeline, runs one play per gained level, then clears the playable asset
        /// and empties the exp gauge.
        /// </summary>
        public IEnumerator SetLvUpAnimation(int baseLevel, int upLevel)
        {
            levelUpDirector.gameObject.SetActive(true);
            yield return StartCoroutine(DoLevelUpAnimation(baseLevel, upLevel));
            levelUpDirector.playableAsset = null;
            expGauge.value = 0;
        }


        public IEnumerator Bind(ResultCharData resultChar)
        {
            // hotoke_id → hotokeMaster.name
            nameText.text = MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == resultChar.hotoke_id).name;
            // Starts from the level before the battle: level 12 with up_level 3 shows 9.
            changeImage(resultChar.level - resultChar.up_level, 0);
            if (resultChar.up_level > 0)
            {
                lvUpAnimator.gameObject.SetActive(true);

                // After the animation the digits show base + up_level, the current level, and the
                // gauge shows exp / maxExp; exp 30 of maxExp 120 gives 0.25.
                yield return StartCoroutine(SetLvUpAnimation(resultChar.level - resultChar.up_level,
                    resultChar.up_level));
                lvUpAnimator.gameObject.SetActive(false);
                expGauge.value = 0;
                changeImage(resultChar.level - resultChar.up_level, resultChar.up_level);
                expGauge.value = (float)resultChar.exp / resultChar.maxExp;
            }
            else
            {
                // Without a level gain the timeline object is activated but not played, and the
                // digits show the level directly.
                levelUpDirector.gameObject.SetActive(true);
                changeImage(resultChar.level - resultChar.up_level, resultChar.up_level);
                expGauge.value = (float)resultChar.exp / resultChar.maxExp;
            }

            // Fill amount is pollution / pollution_max, so 20 of 50 fills 0.4, and the text reads
            // "20 / 50".
            taintGaugeImage.fillAmount = (float)resultChar.pollution / resultChar.pollution_max;
            taintText.text = resultChar.pollution + " / " + resultChar.pollution_max;
            if (resultChar.is_mvh)
            {
                // ●周回MVPの後ろ背景演出
                SetAsMVH();
            }


            // For a member targeted by the event's limited effect, the effect object is taken
            // under limitedEffectHolder, shown, and its animator set to normal speed.
            if (EventLimitedEffect.GetSpecialEffectTarget(resultChar.event_id, resultChar.hotoke_id,
                EventLimitedEffectMaster.SourceType.HOTOKE))
            {
                var effect = EventLimitedEffect.GetSpecialEffect(limitedEffectHolder);
                effect.SetActive(true);
                effect.GetComponent<Animator>().speed = 1;
            }
        }

        /// <summary>
        /// Hides the GameObject of every Image and Text found under this view, including its own;
        /// the default lookup skips inactive objects.
        /// </summary>
        public void SetNotActive()
        {
            var image = GetComponentsInChildren<Image>();
            foreach (var i in image)
            {
                i.gameObject.SetActive(false);
            }

            var texts = GetComponentsInChildren<Text>();
            foreach (var text in texts)
            {
                text.gameObject.SetActive(false);
            }
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        /// <summary>
        /// Plays the timeline once for each gained level, and each play's callback shows base_level
        /// + i; base 9 with up_level 3 shows 10, 11 and 12. The timeline is rewound to time 0 after
        /// every play.
        /// </summary>
        IEnumerator DoLevelUpAnimation(int base_level, int up_level)
        {
            for (var i = 1; i <= up_level; i++)
            {
                // A copy of the loop variable, so each callback keeps its own level step instead
                // of the shared i.
                var index = i;
                yield return StartCoroutine(levelUpDirector.Play(() =>
                {
                    Debug.Log("index:" + index);
                    changeImage(base_level, index);
                }));
                if (index == up_level)
                {
                    levelUpDirector.time = 0;
                    break;
                }

                levelUpDirector.time = 0;
            }
        }

        /// <summary>
        /// Pads the level to three digits with D3 (7 becomes "007", 45 becomes "045") and maps each
        /// digit to a "Lv_num_&lt;digit&gt;" sprite in the Result atlas.
        /// </summary>
        void changeImage(int baseLevel, int upNum)
        {
            var lv = baseLevel + upNum;
            var lvstr = string.Format("{0:D3}", lv);
            var lv100 = int.Parse(lvstr[0].ToString());
            var lv10 = int.Parse(lvstr[1].ToString());
            var lv1 = int.Parse(lvstr[2].ToString());
            // For a zero digit both branches load "Lv_num_0", so leading zeros are drawn as zero
            // sprites rather than hidden.
            if (lv100 > 0)
            {
                expNumImage100.SetSpriteByAsset(AssetbundleID.BATTLE, "Lv_num_" + lv100, "Result", false, true);
            }
            else
            {
                expNumImage100.SetSpriteByAsset(AssetbundleID.BATTLE, "Lv_num_0", "Result", false, true);
            }

            if (lv10 > 0)
            {
                expNumImage10.SetSpriteByAsset(AssetbundleID.BATTLE, "Lv_num_" + lv10, "Result", false, true);
            }
            else
            {
                expNumImage10.SetSpriteByAsset(AssetbundleID.BATTLE, "Lv_num_0", "Result", false, true);
            }

            expNumImage1.SetSpriteByAsset(AssetbundleID.BATTLE, "Lv_num_" + lv1, "Result", false, true);
        }
    }
}
