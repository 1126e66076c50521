/*
 * Walks the player through equipping one item on the hotoke with ID 35, with one click handler per
 * tutorial step. Start reads that hotoke and the full equipment list from the party model, so
 * partyViewController must be assigned before Start runs; the formation tutorial assigns it in its
 * Initialize. The expected click order is ClickMemberEquipSlot, ClickEquipSlot, ClickHasEquip,
 * ClickConfrim, and each step hides the current guide and shows the next. The server reply stores
 * the updated data and hands control to nextTutorial.
 */
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Formation;
using Brasatia.Protocol.Tutorial.Equip;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityWebGLNativeInputField;
using UniRx;

namespace Brasatia.Tutorial
{
    public class TutorialEquipController : MonoBehaviour
    {
        public GameObject partyLeader;
        public GameObject equipSlot;
        public GameObject hasEquip;
        public GameObject confrim;

        public GameObject nextTutorial;       //次のチュートリアルのゲームオブジェクト

        PartyViewController _partyViewController;

        HotokeData _hotokeData;     //表示を操作する神さまのデータ
        List<EquipData> _equipList; //選択時に表示する装備のリスト

        List<SeatData> _seatList;

        public PartyViewController partyViewController
        {
            get
            {
                return _partyViewController;
            }
            set
            {
                _partyViewController = value;
            }
        }

        private void Start()
        {
            // Every later step works on this hotoke and on the first entry of the equipment list,
            // so that list must not be empty.
            _hotokeData = _partyViewController.contoroller.model.GetHotokeData(35);
            _equipList = _partyViewController.contoroller.model.GetAllEquipList();

        }

        //格好良く表示する神さまの装備スロットの選択
        public void ClickMemberEquipSlot()
        {
            partyLeader.SetActive(false);
            equipSlot.SetActive(true);
            _partyViewController.TutorialShowEquipReplaceMenu(_hotokeData);
        }

        //装備スロットの選択
        public void ClickEquipSlot()
        {
            //神さまの持っていない種類の装備メニューの提示
            CommonEquipIconElement menuIcon = hasEquip.GetComponentInChildren<CommonEquipIconElement>();
            // Offers the first equipment entry as the only choice; ClickHasEquip equips this same
            // entry.
            menuIcon.SetData(_equipList[0]);

            //表示切り替え
            equipSlot.SetActive(false);
            hasEquip.SetActive(true);
        }

        /// <summary>
        /// Equips the first list entry in slot 1 of the local hotoke data, then redraws the slot
        /// icons from it and shows the confirm guide; nothing is sent until ClickConfrim.
        /// </summary>
        public void ClickHasEquip()
        {
            //神さまが保有している装備メニューの提示
            _hotokeData.ChangeEquip(HotokeData.EquipSlotID.slotID_1, _equipList[0].SerialID);
            _partyViewController.TutorialUpdateEquipSlotIcon(_hotokeData, _equipList);
            hasEquip.SetActive(false);
            confrim.SetActive(true);
        }

        public void ClickConfrim()
        {
            Protocol_TutorialEquip.Send(new RequestTutorialEquip()
            {
                flag = (int)Consts.TutorialProgress.EQUIP
            }, ReceiveTutorialEquip);
        }

        private void ReceiveTutorialEquip(ResponseCommon<ResponseTutorialEquip> response)
        {
            // Marks EQUIP as cleared locally, then stores the server's updated hotoke and
            // equipment in the model before the next view reads them.
            GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.EQUIP);
            partyViewController.TutorialChangeEquipDecision();

            partyViewController.contoroller.model.SaveResponseHotoke(response.data.update.hotoke);
            partyViewController.contoroller.model.SaveResponsEquip(response.data.update.equip);

            PartyMemberView view = nextTutorial.GetComponentInChildren<PartyMemberView>();
            // The next tutorial view is filled with the same hotoke and equipment and an empty
            // seat list.
            view.SetHotokeData(_hotokeData, _equipList, new List<SeatData>());

            nextTutorial.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}
