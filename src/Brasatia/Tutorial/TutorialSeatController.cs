/*
 * Walks the player through placing the first seat on the hotoke with ID 35. The click order is
 * ClickMemberSeatSlot, ClickSeatSlot, ClickHasSeat, ClickConfrim, then ClickFlower. Start reads
 * the hotoke and the first seat, so partyViewController must be set before it runs and the seat
 * list must not be empty. The seat is assigned locally before the SEAT progress flag is sent. The
 * reply refills the model and redraws the first party member view, and the flower step switches
 * scenes.
 */
using Brasatia.Common;
using Brasatia.Formation;
using Brasatia.Protocol.Tutorial.Seat;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.Events;

namespace Brasatia.Tutorial
{
    public class TutorialSeatController : MonoBehaviour
    {
        public GameObject partyLeader;
        public GameObject seatSlot;
        public GameObject hasSeat;
        public GameObject confrim;
        public GameObject flower;      
        public GameObject partyMemberHolder;

        PartyViewController _partyViewController;
        HotokeData _hotokeData;
        SeatData _seatData;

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
            _hotokeData = _partyViewController.contoroller.model.GetHotokeData(35);
            _seatData = _partyViewController.contoroller.model.GetAllSeatList()[0];
        }

        //格好良く表示する神さまの祭壇スロットの選択
        public void ClickMemberSeatSlot()
        {
            partyLeader.SetActive(false);
            seatSlot.SetActive(true);
            _partyViewController.TutorialShowSeatReplaceMenu(_hotokeData);
        }

        //祭壇スロットの選択
        public void ClickSeatSlot()
        {
            seatSlot.SetActive(false);
            hasSeat.SetActive(true);
            CommonSeatIconElement menuIcon = hasSeat.GetComponentInChildren <CommonSeatIconElement>();
            menuIcon.SetData(_partyViewController.contoroller.model.GetAllSeatList()[0]);
        }

        public void ClickHasSeat()
        {
            hasSeat.SetActive(false);
            confrim.SetActive(true);
            // Puts the first seat into slot 1 of the local hotoke data, then redraws the seat
            // icons from the whole seat list.
            _hotokeData.ChangeSeat(HotokeData.SeatSlotID.slotID_1, _partyViewController.contoroller.model.GetAllSeatList()[0].SerialID);
            _partyViewController.TutorialUpdateSeatSlotIcon(_partyViewController.contoroller.model.GetAllSeatList(), _hotokeData);
        }

        public void ClickConfrim()
        {
            Protocol_TutorialSeat.Send(new RequestTutorialSeat()
            {
                flag = (int)Consts.TutorialProgress.SEAT
            }, ReceiveTutorialSeat);
        }

        private void ReceiveTutorialSeat(ResponseCommon<ResponseTutorialSeat> response)
        {
            GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.SEAT);

            // Unlike the equipment step, the model is refilled from the cached GameData hotoke,
            // equipment and seat, not from the response body.
            _partyViewController.contoroller.model.SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
            _partyViewController.contoroller.model.SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
            _partyViewController.contoroller.model.SaveResponsSeat(SingletonObject<GameData>.Instance.seat);
            _partyViewController.TutorialChangeSeatDecision();

            // The first child of partyMemberHolder must carry a PartyMemberView; it is redrawn
            // with the full equipment and seat lists.
            Transform memberTransform = partyMemberHolder.transform.GetChild(0);
            PartyMemberView view = memberTransform.GetComponent<PartyMemberView>();
            view.SetHotokeData(_hotokeData,_partyViewController.contoroller.model.GetAllEquipList(), _partyViewController.contoroller.model.GetAllSeatList());

            confrim.SetActive(false);
            flower.SetActive(true);
        }

        public void ClickFlower()
        {
            this.gameObject.SetActive(false);
            flower.SetActive(true);
            // Switches to the TUTORIAL scene, leaving this screen.
            SceneSystemManager.ChangeScene(SceneID.TUTORIAL);
        }

    }
}
