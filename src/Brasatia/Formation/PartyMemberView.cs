/*
 * Shows one party slot in the formation list, either as an empty placeholder or with a member's
 * name, level, stats, type and element symbols, rarity icon, portrait, equipment and seat slots,
 * experience gauge and pollution gauge. Initialize has to run once before any data is set. It
 * builds the equip and seat slot views that SetHotokeData later fills, and it subscribes
 * KegareUpdate to the time system's countdown. SetHotokeData stores the member in hotokeData,
 * which KegareUpdate and SetLeaderSlot both read. DisplayUnset clears that member again.
 * DisplayUnset, DisplayStatus and DisplaySocket switch which child panels are active, and
 * SetLeaderSlot picks the sprite for the leader symbol button.
 */
using System;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation
{
    /// <summary>	
    /// 編成リスト画面に表示するメンバー情報.	
    /// </summary>	
    public class PartyMemberView : MonoBehaviour
    {
        public enum DisplayMode
        {
            status,
            socket,
            unset,
        }
        private const float HEIGHT_VIEW_SIZE = 356f;
        private const int NAME_FONT_SIZE = 22;
        public GameObject empty;
        /// <summary>
        /// 1-based position of this slot; PartyView sets it to 1 through 6 when it creates the
        /// views.
        /// </summary>
        public int slotID;
        public GameObject memeberStatus;

        public GameObject memeberSocket;

        public GameObject charcterSelect;
        public GameObject topContens;

        public Image bg;
        public Image charaFace;
        public Image charaImage;

        public Image gauge_kegare;
        public Image gauge_exp;

        public Button leaderSymbolButton;
        public Sprite memberSymbolImage;
        public Sprite leaderSymbolImage;

        public Text attack;
        public Text charaName;
        public Text defence;
        public Text impurity;
        public Text levelText;
        public Text life;
        public Text pious;

        /// <summary>
        /// Initialize fills this with one view per EquipSlotID value in enum order, so index i
        /// lines up with the i-th equip slot.
        /// </summary>
        public EquipSlotView[] equipSlotBuffer;
        public GameObject seatSlotHolderObj;
        /// <summary>
        /// Initialize places the i-th SeatSlotID's view under the i-th entry, so this needs at
        /// least as many entries as SeatSlotID has values.
        /// </summary>
        public GameObject[] seatSlotHolder;
        public SeatSlotView[] seatSlotBuffer;
        public TypeSymbolImage typeSymbolImage;
        public ElementSymbolImage elementSymbolImage;
        public GameObject equipSlotHolder;
        public EquipSlotView equipSlotPref;
        public SeatSlotView seatSlotPref;
        public Sprite emptyLeaderSlotSymbolSprite;
        public HotokePortraitImage portraitImage;
        public HotokeEyeImage eyeImage;
        public Image rarityIcon;

        /// <summary>
        /// Member currently shown, or null when the slot is empty; KegareUpdate and SetLeaderSlot
        /// branch on this.
        /// </summary>
        public HotokeData hotokeData { get; private set; }

        public void Initialize()
        {
            // Refreshes the pollution readout on every countdown tick; AddTo ties the
            // subscription's lifetime to this component.
            TimeSystemManager.Instance.CountDownObservable
                .Subscribe(KegareUpdate).AddTo(this);

            portraitImage.size = AssetBundleLoadImage.Size.small;

            Array equipId = Enum.GetValues(typeof(HotokeData.EquipSlotID));

            equipSlotBuffer = new EquipSlotView[equipId.Length];
            for (int i = 0; i < equipId.Length; i++)
            {
                equipSlotBuffer[i] = Instantiate(equipSlotPref, equipSlotHolder.transform);
                equipSlotBuffer[i].equipSlotID = (HotokeData.EquipSlotID)equipId.GetValue(i);
            }

            Array seatSlotId = Enum.GetValues(typeof(HotokeData.SeatSlotID));

            seatSlotBuffer = new SeatSlotView[seatSlotId.Length];
            for (int i = 0; i < seatSlotId.Length; i++)
            {
                seatSlotBuffer[i] = Instantiate(seatSlotPref, seatSlotHolder[i].transform);
                seatSlotBuffer[i].seatSlotID = (HotokeData.SeatSlotID)seatSlotId.GetValue(i);
            }
        }

        public void SetHotokeData(HotokeData hotokeData, List<EquipData> equipDataList, List<SeatData> seatDataList)
        {
            // 念のためデータ情報を格納しておく.
            this.hotokeData = hotokeData;

            // Hides the empty-slot placeholder that DisplayUnset turns on.
            empty.SetActive(false);

            charaName.text = hotokeData.GetMasterData().name;
            int max = Hotoke.GetRarityMaxLevel(hotokeData.data.rarity);
            // Shown as the current level over the rarity's level cap, e.g. "5/40".
            levelText.text = string.Format("{0}/{1}", hotokeData.data.level, max);
            // The displayed stats add the bonus part to the base value, while life shows battle_hp
            // as it is.
            attack.text = (hotokeData.data.atk + hotokeData.data.atk_plus).ToString();
            defence.text = (hotokeData.data.def + hotokeData.data.def_plus).ToString();
            life.text = hotokeData.data.battle_hp.ToString();
            pious.text = (hotokeData.data.cri + hotokeData.data.cri_plus).ToString();

            typeSymbolImage.typeID = hotokeData.GetMasterData().type;
            typeSymbolImage.Load();

            elementSymbolImage.Id = hotokeData.GetMasterData().element;
            elementSymbolImage.Load();

            if (rarityIcon != null)
            {
                rarityIcon.sprite = Hotoke.GetRarityIcon(hotokeData.Rarity, isAwoken: false, Hotoke.IconSize.M);
                rarityIcon.SetNativeSize();
            }

            portraitImage.Id = hotokeData.HotokeID;
            portraitImage.Load();

            eyeImage.Id = hotokeData.HotokeID;
            eyeImage.Load();
            
            //　装備スロットにデータを格納
            SetMemberEquipSlot(hotokeData, equipDataList);

            //　精神スロットにデータを格納
            SetMemberSeatSlot(hotokeData, seatDataList);

            // For the experience gauge, exp is the level table entry for the current level and
            // nextExp is the entry for the following level, or for the same level once the rarity
            // cap is reached.
            var exp = MasterDataManager.Data.HotokeLevel.Find(each => each.level == hotokeData.data.level);

            var nextlevel = hotokeData.data.level;
            var maxLevel = Hotoke.GetRarityMaxLevel(hotokeData.data.rarity);
            if (hotokeData.data.level < maxLevel)
            {
                nextlevel = hotokeData.data.level + 1;
            }
            else
            {
                nextlevel = maxLevel;
            }

            var nextExp = MasterDataManager.Data.HotokeLevel.Find(each => each.level == nextlevel);

            // Both differences are measured from the current level's threshold. For example,
            // thresholds 100 and 150 with exp 120 give 20 and 50, so the gauge fills to 0.4.
            float level_offset = hotokeData.data.exp - exp.exp;
            float next_level_offset = nextExp.exp - exp.exp;

            // When the two differences are equal, for example 0 and 0, the gauge is set full
            // directly instead of dividing.
            if (level_offset == next_level_offset)
            {
                gauge_exp.fillAmount = 1f;
            }
            else
            {
                gauge_exp.fillAmount = level_offset / next_level_offset;
            }

            // Draws the pollution gauge right away instead of waiting for the next countdown tick.
            KegareUpdate(TimeSystemManager.Instance.Now);
        }

        /// <summary>
        /// 装備スロットの作成
        /// </summary>
        private void SetMemberEquipSlot(HotokeData hotokeData, List<EquipData> equipDataList)
        {
            // The member's rarity decides how many equip slots are open. Slot i is shown only when
            // i+1 is at most equip_slot, so equip_slot 3 shows indices 0 to 2 and hides the rest.
            var rarity = MasterDataManager.Data.HotokeRarity.Find(each => each.rarity == hotokeData.Rarity);
            var equipSlotMax = rarity.equip_slot;
            
            for (int i = 0; i < equipSlotBuffer.Length; i++)
            {
                if (i+1 > equipSlotMax)
                {
                    equipSlotBuffer[i].gameObject.SetActive(false);
                }
                else
                {
                    equipSlotBuffer[i].gameObject.SetActive(true);
                    int equipSerialID = hotokeData.GetEquipSerialID(equipSlotBuffer[i].equipSlotID);

                    // A serial ID of 0 means nothing is equipped in that slot, so the view is
                    // cleared instead of loaded.
                    if (equipSerialID != 0)
                    {
                        equipSlotBuffer[i].Load(equipDataList.Find(each => each.SerialID == equipSerialID));
                        // The enforce marker shows only on slotID_1, and only when the equipment's
                        // master data names this same member's hotoke_id.
                        equipSlotBuffer[i].enforce.SetActive(equipSlotBuffer[i].equipSlotID == HotokeData.EquipSlotID.slotID_1 && equipDataList.Find(each => each.SerialID == equipSerialID).GetMasterData().hotoke_id == hotokeData.data.hotoke_id);
                    }
                    else
                    {
                        equipSlotBuffer[i].Clear();
                    }
                }
            }
        }
        
        /// <summary>
        /// 精神スロットの作成
        /// </summary>
        private void SetMemberSeatSlot(HotokeData hotokeData, List<SeatData> seatDataList)
        {
            // Same rule as the equip slots, using the rarity's seat_slot count and a serial ID of
            // 0 for an empty seat.
            var rarity = MasterDataManager.Data.HotokeRarity.Find(each => each.rarity == hotokeData.Rarity);
            var seatSlotMax = rarity.seat_slot;
            
            for (int i = 0; i < seatSlotBuffer.Length; i++)
            {
                if (i+1 > seatSlotMax)
                {
                    seatSlotBuffer[i].gameObject.SetActive(false);
                }
                else
                {
                    seatSlotBuffer[i].gameObject.SetActive(true);
                    int seatSerialID = hotokeData.GetSeatSerialID(seatSlotBuffer[i].seatSlotID);

                    if (seatSerialID != 0)
                    {
                        seatSlotBuffer[i].Load(seatDataList.Find(each => each.SerialID == seatSerialID));
                    }
                    else
                    {
                        seatSlotBuffer[i].Clear();
                    }
                }
            }
        }
        
        private void KegareUpdate(DateTime now)
        {
            // Skipped while no member is set, so ticks that arrive before SetHotokeData or after
            // DisplayUnset change nothing.
            if (this.hotokeData != null)
            {
                int remainingRestorePollution = this.hotokeData.CurrentPollution;
                this.impurity.text = remainingRestorePollution.ToString();
                // The fill is current pollution over pollution_max, e.g. 30 of 120 gives 0.25.
                this.gauge_kegare.fillAmount = (float)this.hotokeData.CurrentPollution / (float)this.hotokeData.data.pollution_max;
            }
        }

        /// <summary>
        /// 仏をセットしていない時の表示.
        /// </summary>
        public void DisplayUnset()
        {
            // Clearing the member also makes KegareUpdate do nothing and makes SetLeaderSlot fall
            // back to the empty-slot sprite.
            hotokeData = null;
            empty.SetActive(true);
            topContens.SetActive(true);
            charcterSelect.SetActive(true);
            memeberStatus.SetActive(false);
            memeberSocket.SetActive(false);
        }

        /// <summary>	
        /// メンバー編集ボタン設置時のパネル表示.	
        /// </summary>	
        public void DisplayStatus()
        {
            topContens.SetActive(true);
            charcterSelect.SetActive(false);
            memeberStatus.SetActive(true);
            memeberSocket.SetActive(false);
        }

        /// <summary>	
        /// メンバー編集ボタン押下時のパネル表示.	
        /// </summary>	
        public void DisplaySocket()
        {
            // Only these two panels are switched; the character-select and status panels keep
            // whatever state they had.
            topContens.SetActive(false);
            memeberSocket.SetActive(true);
        }
        
        public void SetLeaderSlot(bool isLeader)
        {
            if (isLeader)
            {
                // Being leader takes precedence; otherwise the sprite depends on whether a member
                // is set.
                leaderSymbolButton.image.sprite = leaderSymbolImage;
            }else if (hotokeData != null)
            {
                leaderSymbolButton.image.sprite = memberSymbolImage;
            }else if (hotokeData == null)
            {
                leaderSymbolButton.image.sprite = emptyLeaderSlotSymbolSprite;
            }
            
        }

        public bool IsLeaderFromSprite(Sprite sprite)
        {
            // Compares sprite names instead of references, so any sprite with the same name as
            // leaderSymbolImage counts as the leader symbol.
            return sprite.name == leaderSymbolImage.name;
        }
    }
}
