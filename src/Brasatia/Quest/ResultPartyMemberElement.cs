/*
 * One party slot on the result screen. SetData shows the member before the level-up, or an empty
 * slot for null. Bind then either records a pending level-up (data, level master and flag in
 * fields) or fills the exp gauge at once. SetLevelUpAnimation later plays the director and, when
 * Bind stored data, starts UpdateHotokeLevel, which writes the final level and exp and clears the
 * fields. SetLvUpAnimation is a separate path that steps the level text once per gained level.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using System.Collections;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;

namespace Brasatia.Quest
{
    public class ResultPartyMemberElement : Element<ResultCharData>
    {
        //==============================
        // public v2rc11
        //==============================

        public Image            partyMemberEmptySymbol;
        public Image            partyLeaderSymbol;
        public Image            partyMemberSymbol;
        public ElementSymbolImage elementSymbolImage;
        public HotokePortraitImage hotokePortraitImage;
        public Text             levelText;
        public Text             pollutionText;
        public Image            pollutionGauge;
        public GameObject       contens;
        public GameObject       emptyBG;
        public Slider           expGauge;
        public Text             nextLevelText;
        public GameObject mvhGameObject;
        public Transform limitedEffectHolder;
        public Image rarityIcon;

        public PlayableDirector levelUpDirector;
        
        //==============================
        // private v2rc11
        //==============================
        private bool isLvUp;
        /// <summary>
        /// This field and the next carry data from Bind to UpdateHotokeLevel, and both are null
        /// when nothing is pending.
        /// </summary>
        private ResultCharData resultCharData;
        private HotokeLevelMaster hotokeLevelMasterNow;

        //==============================
        // Public Method v2rc11
        //==============================
        
        public override void Initialize()
        {
            base.Initialize();
            // Resets the flag and hides the MVH and level-up objects, so a reused element starts
            // with no pending effect.
            isLvUp = false;
            mvhGameObject.SetActive(false);
            levelUpDirector.gameObject.SetActive(false);
        }

        public override void Clear()
        {
            partyMemberEmptySymbol.gameObject.SetActive(true);
            emptyBG.gameObject.SetActive(true);
            // グラフ、レベル、リミットレベルの表示を消す
            contens.SetActive(false);
        }

        /// <summary>
        /// Shows the level before the gain: level 12, up_level 3 and rarityMaxLevel 40 give "9/40".
        /// </summary>
        public override void SetData(ResultCharData data)
        {
            // Null shows the empty slot and returns before Data is assigned.
            if (data == null) {
                contens.SetActive(false);
                partyMemberEmptySymbol.gameObject.SetActive(true);
                emptyBG.gameObject.SetActive(true);
                return;
            }

            Data = data;
            emptyBG.gameObject.SetActive(false);
            contens.SetActive(true);

            // The master row supplies the element for the attribute symbol.
            var master = MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == data.hotoke_id);
            // 属性シンボル
            elementSymbolImage.Id = master.element;
            elementSymbolImage.Load();
            // 仏イラスト
            hotokePortraitImage.Id = data.hotoke_id;
            hotokePortraitImage.Load();

            // レベルの表示 level/limitLevel
            levelText.text = string.Format("{0}/{1}", data.level - data.up_level, data.rarityMaxLevel);
            // 次のレベルまでのParam表示
            nextLevelText.text = (data.maxExp - data.exp).ToString();

            // 表示しない場合もあるのでnullチェックしとく（v34rc1）
            if (rarityIcon != null)
            {
                // The rarity icon is optional in the prefab, so it is set only when assigned.
                rarityIcon.sprite = Brasatia.Hotoke.GetRarityIcon(data.rarity, false, Brasatia.Hotoke.IconSize.M);
                rarityIcon.SetNativeSize();
            }

            var levelMasterBefore = MasterDataManager.Data.HotokeLevel.Find(each => each.level == data.level);
            // Looks for the next level's row. When none exists the gauge is set full; otherwise
            // SetData leaves the gauge for Bind.
            var levelMasterAfter = MasterDataManager.Data.HotokeLevel.Find(each => each.level == data.level + 1);
            // 次のレベルがあれば
            if (levelMasterAfter != null)
            {
            }
            else
            {
                expGauge.value = 1f;
            }
            
            // The leader slot comes from shared sally data; exactly one of the leader and member
            // symbols is shown.
            int slot_no_leader = SingletonObject<QuestSallyData>.Instance.leader_slotNo;

            partyLeaderSymbol.gameObject.SetActive(slot_no_leader == data.slot_no);
            partyMemberSymbol.gameObject.SetActive(slot_no_leader != data.slot_no);
            partyMemberEmptySymbol.gameObject.SetActive(false);

            // 汚染度
            pollutionText.text = data.pollution.ToString() + "/" + data.pollution_max.ToString();
            // Gauge is pollution over its maximum, e.g. 30/120 gives 0.25.
            pollutionGauge.fillAmount = (float)data.pollution / (float)data.pollution_max;
        }

        /// <summary>
        /// A level-up is pending only when up_level is above 0 and a master row exists for the
        /// first gained level. Example: level 12 with up_level 3 checks the row for level 10.
        /// </summary>
        public IEnumerator Bind(ResultCharData resultChar)
        {
            var levelMasterNow = MasterDataManager.Data.HotokeLevel.Find(each => each.level == resultChar.level);

            if (resultChar.up_level > 0 &&
               (MasterDataManager.Data.HotokeLevel.Find(each => each.level == resultChar.level - resultChar.up_level + 1) != null))
            {
                
                // This branch writes no gauge; UpdateHotokeLevel fills it after the animation.
                isLvUp = true;
                resultCharData = resultChar;
                hotokeLevelMasterNow = levelMasterNow;
            }
            else
            {
                levelUpDirector.gameObject.SetActive(false);

                // At the rarity cap the gauge is full. Otherwise it is progress within the level,
                // e.g. start 500, maxExp 800 and exp 650 gives 0.5. The float cast on exp keeps
                // the division fractional.
                if (resultChar.level == resultChar.rarityMaxLevel)
                {
                    // EXP満タン
                    expGauge.value = 1.0f;
                }
                else
                {
                    // レベルアップ前のCharと現在のChar掻き込み量を差し込む
                    expGauge.value = (MasterDataManager.Data.HotokeLevel.Find(each => each.level == resultChar.level - resultChar.up_level + 1) == null) ? 1f :((float)resultChar.exp - levelMasterNow.exp) / (resultChar.maxExp - levelMasterNow.exp); 
                }

            }

            // 汚染度
            pollutionGauge.fillAmount = (float)resultChar.pollution / (float)resultChar.pollution_max;
            pollutionText.text = resultChar.pollution.ToString() + " / " + resultChar.pollution_max.ToString();

            if(resultChar.is_mvh)
            {
                SetAsMVH();
            }
            
            // When EventLimitedEffect marks this event and hotoke pair, an effect object is taken
            // under the holder, turned on and run at normal animator speed.
            if (EventLimitedEffect.GetSpecialEffectTarget(
                    resultChar.event_id,
                    resultChar.hotoke_id,
                    EventLimitedEffectMaster.SourceType.HOTOKE))
            {
                //event_idとhotoke_idが同じならFX作る
                GameObject tmp = EventLimitedEffect.GetSpecialEffect(limitedEffectHolder);
                tmp.SetActive(true);
                tmp.GetComponent<Animator>().speed = 1.0f;
            }

            yield return null;
        }

        /// <summary>
        /// Marks a level-up, waits for the stepped animation, then detaches the timeline asset from
        /// the director.
        /// </summary>
        public IEnumerator SetLvUpAnimation(int baseLevel, int upLevel, int maxLevel)
        {
            isLvUp = true;
            yield return StartCoroutine(DoLevelUpAnimation(baseLevel, upLevel, maxLevel));
            levelUpDirector.playableAsset = null;
        }

        /// <summary>
        /// Plays the director once per gained level and updates the label through the callback.
        /// Example: base 9, up 3 and max 40 show "10/40", "11/40", then "12/40". Time is reset to 0
        /// after each play, including the last one before break.
        /// </summary>
        private IEnumerator DoLevelUpAnimation(int base_level, int up_level, int max_level)
        {
            for (var i = 1; i <= up_level; i++)
            {
                //Playableが終わったタイミングでUpdateするにはどうすれば良いのかわからないので
                //Action渡しでUpdateする
                yield return StartCoroutine(levelUpDirector.Play(() =>
                {
                    // Logs the same counter under both labels.
                    Debug.Log("base_level:" + i + "\n up_level:" + i);
                    levelText.text = string.Format("{0}/{1}", base_level + i, max_level);
                }));

                //ループカウンタと余りを引くと0になるのが最終回
                if (i == up_level)
                {
                    //最終回はここに残してStillでPlaying終了
                    levelUpDirector.time = 0;
                    break;
                }

                levelUpDirector.time = 0;
            }
        }
        
        public void SetAsMVH()
        {
        }

        /// <summary>
        /// Acts only while isLvUp is set and clears it, so a second call does nothing. Without data
        /// stored by Bind, only the director plays.
        /// </summary>
        public void SetLevelUpAnimation()
        {
            if (isLvUp)
            {
                levelUpDirector.gameObject.SetActive(true);
                levelUpDirector.Play();

                if(resultCharData!=null&&hotokeLevelMasterNow!=null)
                    StartCoroutine(UpdateHotokeLevel());

                isLvUp = false;
            }
        }

        /// <summary>
        /// Polls each frame until layer 0's normalized time is at or below 0.08, then writes the
        /// final level text. Exp equal to maxExp gives a full gauge; otherwise the fill is progress
        /// from the stored level's start.
        /// </summary>
        public IEnumerator UpdateHotokeLevel()
        {
            yield return new WaitUntil(()=> { return levelUpDirector.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.08f; });
            //~ ここからやらないとフリーズする

            //level
            levelText.text = string.Format("{0}/{1}", resultCharData.level, resultCharData.rarityMaxLevel);
            // 次のレベルまでのParam表示
            expGauge.value = (resultCharData.exp == resultCharData.maxExp) ? 1f : ((float)resultCharData.exp - hotokeLevelMasterNow.exp) / (resultCharData.maxExp - hotokeLevelMasterNow.exp);
            nextLevelText.text = (resultCharData.maxExp - resultCharData.exp).ToString();

            // Cleared so a later SetLevelUpAnimation does not start this update again.
            resultCharData = null;
            hotokeLevelMasterNow = null;
        }
    }
}
