/*
 * Automatically equips every member of one party. Each of the three sort buttons calls
 * OnClickTotalStatus with a different key. If the party has no members, the popup closes without
 * sending anything. Otherwise equipment is sorted by total, attack or defense and seats by rarity,
 * all in descending order, and every member's equipment and seats are stripped. Slots are then
 * filled slot by slot across all members, so each slot number is handed out to the whole party
 * before the next one. Every item taken is removed from its list, so no item goes to two members.
 * The result is sent as one multi-equip request, and the popup closes when it answers.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Manager;
using CalbeTia;

using UniRx;
using UnityEngine;
using UnityEngine.UI;

using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common;

namespace Brasatia.Formation {
    public class MultiEquipPopup : CommonPopup {
        /// <summary>
        /// スキルフォーカスパネルの表示切替
        /// </summary>
        public Toggle isSkillFirst;

        /// <summary>
        /// 対象のパーティ番号
        /// </summary>
        public int targetPartyNo;

        public FormationModel model;
        public Button totalStatus;
        public Button atkStatus;
        public Button defStatus;

        public override void Initialize () {
            base.Initialize();
            // The buttons are bound to their sort keys in Initialize, so they work only after it
            // has run.
            this.onResultDestory = true;
            this.totalStatus.SetPlaySE (SeId.ID_00001_CONFIRM);
            this.atkStatus.SetPlaySE (SeId.ID_00001_CONFIRM);
            this.defStatus.SetPlaySE (SeId.ID_00001_CONFIRM);
            this.totalStatus.OnClickAsObservable ().Subscribe (_ => this.OnClickTotalStatus (SelectStatus.total)).AddTo (this);
            this.atkStatus.OnClickAsObservable().Subscribe(_ => this.OnClickTotalStatus(SelectStatus.atk)).AddTo(this);
            this.defStatus.OnClickAsObservable().Subscribe(_ => this.OnClickTotalStatus(SelectStatus.def)).AddTo(this);
        }
        private enum SelectStatus
		{
            total,
            atk,
            def
        }
        private void OnClickTotalStatus(SelectStatus total)
        {
            // If every slot holds hotoke_id 0, the party has no members and the popup just closes.
            if(model.GetPartyData(this.targetPartyNo).data.slot.All(each=>each.hotoke_id == 0))
            {
                Close();
                return;
            }
            var equipList = new List<EquipData>();
            var seatList = new List<SeatData>();
            switch(total)
            {
                case SelectStatus.total:
                // Higher values come first, so taking the first matching item always gives the
                // best remaining item for the chosen stat.
                equipList = model.GetAllEquipList().OrderByDescending(each => each.TotalStatus).ToList();
                break;
                case SelectStatus.atk:
                equipList = model.GetAllEquipList().OrderByDescending(each => each.Atk).ToList();
                break;
                case SelectStatus.def:
                equipList = model.GetAllEquipList().OrderByDescending(each => each.Def).ToList();
                break;
            }
            // Seats are always ordered by rarity, whichever button was pressed.
            seatList = model.GetAllSeatList().OrderByDescending(each => each.Rarity).ToList();

            // Null entries are dropped, so only slots that hold a hotoke are processed.
            var partyHotokeList = model.GetPartyHotokeList(targetPartyNo).Where(each => each != null).ToList();
            
            // Every equipment and seat slot is cleared first, so the passes below refill the slots
            // from scratch.
            foreach(var hotoke in partyHotokeList)
            {
                foreach(HotokeData.EquipSlotID slotID in System.Enum.GetValues(typeof(HotokeData.EquipSlotID)))
                {
                    hotoke.RemoveEquip(slotID);
                }
                foreach(HotokeData.SeatSlotID seatID in System.Enum.GetValues(typeof(HotokeData.SeatSlotID)))
                {
                    hotoke.RemoveSeat(seatID);
                }
            }

            // The toggle object is tested here. Its isOn value decides whether slot 1 gets a first
            // pass that takes only equipment tied to each hotoke.
            if(this.isSkillFirst)
            {
                foreach(var hotoke in partyHotokeList)
                {
                    this.ChangeHotokeEquip(HotokeData.EquipSlotID.slotID_1, hotoke, isSkillFirst.isOn, ref equipList);
                }
            }
            foreach( HotokeData.EquipSlotID slotID in System.Enum.GetValues(typeof(HotokeData.EquipSlotID)))
            {
                foreach(var hotoke in partyHotokeList)
                {
                    // The number of usable equipment slots comes from the HotokeRarity master
                    // entry for this hotoke's rarity.
                    int hotokeEquipSlotNum =  MasterDataManager.Data.HotokeRarity.Find( each => each.rarity == hotoke.Rarity).equip_slot;
                    // Slots whose enum value is greater than that count are skipped for this
                    // hotoke.
                    if(hotokeEquipSlotNum < (int)slotID) continue; //対象外
                    this.ChangeHotokeEquip(slotID, hotoke, false, ref equipList);
                }
            }

            foreach( HotokeData.SeatSlotID slotID in System.Enum.GetValues(typeof(HotokeData.SeatSlotID)))
            {
                foreach(var hotoke in partyHotokeList)
                {
                    // Seat slots are limited the same way, using seat_slot.
                    int hotokeSeatSlotNum =  MasterDataManager.Data.HotokeRarity.Find( each => each.rarity == hotoke.Rarity).seat_slot;
                    if(hotokeSeatSlotNum < (int)slotID) continue; //対象外
                    this.ChangeHotokeSeat(slotID, hotoke, ref seatList);
                }
            }

            // Sends every member's full slot layout at once. Close runs when the request answers.
            this.model.SendProtocolMultiEquip(partyHotokeList, () => { Close(); });
        }
        private  void  ChangeHotokeEquip(HotokeData.EquipSlotID slotID, HotokeData hotoke, bool isSkillFirstOn, ref List<EquipData> equipList)
        {
            // A slot that already holds an item is left alone, so picks made in the skill-first
            // pass are kept in the general pass.
            if(hotoke.GetEquipSerialID(slotID) != 0) return;
            if(isSkillFirstOn)
            {
                // With skill focus on, only equipment whose master hotoke_id matches this hotoke
                // is taken. If none matches, the slot stays empty and the general pass fills it
                // later.
                if(equipList.Any(each=> each.GetMasterData().hotoke_id == hotoke.HotokeID)  )
                {
                    EquipData data = equipList.Find(each=> each.GetMasterData().hotoke_id ==hotoke.HotokeID ); /// 装備ステータスの一番いいやつ
                    hotoke.ChangeEquip(slotID, data.SerialID);
                    equipList.Remove(data);
                }
                return;
            }

            // An item qualifies if it belongs to this hotoke or its rarity is not 99. Items of
            // rarity 99 that belong to another hotoke are passed over.
            if(equipList.Where(e =>  e.GetMasterData().hotoke_id == hotoke.HotokeID || e.Rarity != 99).Count() > 0) //スキルフォーカスON時及びスキルと別の仏を除く
            {
                EquipData data = equipList.Where(e =>  e.GetMasterData().hotoke_id == hotoke.HotokeID || e.Rarity != 99).First();
                hotoke.ChangeEquip(slotID, data.SerialID);
                equipList.Remove(data);
            }
            else
            {
                // If no item qualifies, the slot is written as empty (serial 0).
                hotoke.ChangeEquip(slotID, 0);
            }
        }

        private void ChangeHotokeSeat(HotokeData.SeatSlotID slotID, HotokeData hotoke,  ref List<SeatData> seatList)
        {
            if(seatList.Count > 0)
            {
                // For slot 1, a seat tied to this hotoke is preferred. If there is none, and for
                // all other slots, the first seat that passes the same filter as equipment is
                // used.
                SeatData data = slotID == HotokeData.SeatSlotID.slotID_1 ? /// スロット1のみはスキルに一致した座を優先する
                (seatList.Any( each => each.GetMasterData().hotoke_id == hotoke.HotokeID ) ? /// スキルに一致した座があるかどうか
                seatList.Find(each=> each.GetMasterData().hotoke_id == hotoke.HotokeID) : /// あったらそれを
                seatList.Where(e =>  e.GetMasterData().hotoke_id == hotoke.HotokeID || e.Rarity != 99).FirstOrDefault()) : /// なかったらスキルと別の仏を除く
                seatList.Where(e =>  e.GetMasterData().hotoke_id == hotoke.HotokeID || e.Rarity != 99).FirstOrDefault() ; /// 上記を除くと

                // Non-empty seats that all fail the filter give null, and the slot is set empty.
                if(data == null)
                {
                    hotoke.ChangeSeat(slotID, 0);
                    return;
                }
                hotoke.ChangeSeat(slotID, data.SerialID);
                // The taken seat is removed, so it cannot go to a later member.
                seatList.Remove(data);
            }
            else
            {
                hotoke.ChangeSeat(slotID, 0);
            }
        }


    }
}
