/*
 * Runs the party formation tutorial and picks which of its three sub-panels (party, equip, seat)
 * is shown. Initialize hooks the tutorial buttons, fills two hotoke icons from the model and
 * passes partyViewController on to the equipment and seat controllers, so partyViewController must
 * be set before it runs. The player picks a party slot, then an icon, then presses confirm, and
 * does this twice. Confirm moves _progress from MEMBER_NONE to MEMBER_SELECT_1 to MEMBER_SELECT_2.
 * The change button then reports FORMATION progress, and the reply opens the equipment panel.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Formation;
using Brasatia.Protocol.Tutorial.Party;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Tutorial
{
    public class TutorialFormationController : MonoBehaviour
    {

        [SerializeField]
        private GameObject party;
        [SerializeField]
        private GameObject equip;
        [SerializeField]
        private GameObject seat;

        [SerializeField]
        private GameObject partyMember_1;
        [SerializeField]
        private GameObject partyMember_2;
        [SerializeField]
        private GameObject hotokeList_1;
        [SerializeField]
        private GameObject hotokeList_2;
        [SerializeField]
        private GameObject iconPointer_1;
        [SerializeField]
        private GameObject iconPointer_2;
        [SerializeField]
        private GameObject confrim;
        [SerializeField]
        private GameObject change;

        [SerializeField]
        private PartyMemberView partyMemberView_2;
        [SerializeField]
        private PartyMemberView partyMemberView_3;

        [SerializeField]
        private HotokeIcon _hotokeIcon_2;
        public HotokeIcon hotokeIcon_2
        {
            get { return _hotokeIcon_2; }
        }
        [SerializeField]
        private HotokeIcon _hotokeIcon_3;
        public HotokeIcon hotokeIcon_3
        {
            get { return _hotokeIcon_3; }
        }

        [SerializeField]
        private GameObject flower;
        [SerializeField]
        private Button _flowerButton;

        
        /// <summary>
        /// _progress counts finished member swaps: MEMBER_NONE before the first confirm,
        /// MEMBER_SELECT_1 after it, MEMBER_SELECT_2 after the second. Once it reaches
        /// MEMBER_SELECT_2, Confirm does nothing.
        /// </summary>
        private const int MEMBER_NONE = 0;
        private const int MEMBER_SELECT_1 = 1;
        private const int MEMBER_SELECT_2 = 2;
        private int _progress;

        PartyViewController _partyViewController;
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

        /// <summary>
        /// The setter first shows or hides the whole object. It then takes the first tutorial step
        /// whose flag is not yet cleared, shows or hides that panel with the same value and hides
        /// the other two. Once FORMATION, EQUIP and SEAT are all cleared, the panels are left as
        /// they were. The getter returns the object's own active flag, not its visibility in the
        /// hierarchy.
        /// </summary>
        public bool visible
        {
            set
            {
                this.gameObject.SetActive(value);
                if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FORMATION) == false)
                {
                    party.SetActive(value);
                    equip.SetActive(false);
                    seat.SetActive(false);
                }
                else if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EQUIP) == false)
                {
                    party.SetActive(false);
                    equip.SetActive(value);
                    seat.SetActive(false);
                }
                else if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SEAT) == false)
                {
                    party.SetActive(false);
                    equip.SetActive(false);
                    seat.SetActive(value);
                }
            }
            get { return this.gameObject.activeSelf; }
        }

        public IEnumerator Initialize() {

            // Reset so that the first Confirm performs the first swap.
            _progress = MEMBER_NONE;

            partyMemberView_2.topContens.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
            partyMemberView_2.topContens.GetComponent<Button>().onClick.AddListener(TutorialSelectPartyMemberSlot_2);
            // Each yield return null waits one frame, so the setup runs over several frames when
            // this is run as a coroutine.
            yield return null;
            partyMemberView_3.topContens.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
            partyMemberView_3.topContens.GetComponent<Button>().onClick.AddListener(TutorialSelectPartyMemberSlot_3);
            yield return null;

            hotokeIcon_2.GetComponent<Button>().onClick.AddListener(TutorialSelectIcon_2);
            hotokeIcon_3.GetComponent<Button>().onClick.AddListener(TutorialSelectIcon_3);
            yield return null;

            confrim.GetComponentInChildren<Button>().onClick.AddListener(Confirm);
            yield return null;

            // Only the first three hotoke are read, so the list must hold at least three, and ID
            // 35 is skipped. The first other entry goes to _hotokeIcon_3 and raises cnt to 1. Any
            // later entry goes to _hotokeIcon_2 and leaves cnt unchanged. For example, with IDs
            // [35, 10, 20], icon 3 shows 10 and icon 2 shows 20. With three entries other than 35,
            // the third overwrites icon 2.
            List<HotokeData> dataList = _partyViewController.contoroller.model.GetAllHotokeList();
            int cnt = 0;
            for (int i = 0; i < 3; i++)
            {
                //神さまIDが35のときはなにもしない
                if (dataList[i].HotokeID == 35)
                {
                    continue;
                }
                else if (cnt == 1)
                {
                    _hotokeIcon_2.Load(dataList[i], true, true);
                    _hotokeIcon_2.inPartyImage.gameObject.SetActive(false);
                }
                else if (cnt == 0)
                {
                    _hotokeIcon_3.Load(dataList[i], true, true);
                    _hotokeIcon_3.inPartyImage.gameObject.SetActive(false);
                    cnt++;
                }
            }

            // The equipment and seat controllers read partyViewController in their Start, so it
            // must be assigned before those objects become active.
            equip.GetComponent<TutorialEquipController>().partyViewController = _partyViewController;
            seat.GetComponent<TutorialSeatController>().partyViewController = _partyViewController;
            yield return null;
        }

        /// <summary>
        /// First slot step: opens the replace menu for the second member view and switches the
        /// guide to the first hotoke list.
        /// </summary>
        public void TutorialSelectPartyMemberSlot_2()
        {
            partyViewController.TutorialSelectPartyMemberSlot(partyMemberView_2);
            partyMember_1.SetActive(false);
            hotokeList_1.SetActive(true);
        }

        public void TutorialSelectIcon_2()
        {
            iconPointer_1.SetActive(false);
            confrim.SetActive(true);
        }

        public void Confirm()
        {
            // The first confirm swaps in _hotokeIcon_2's hotoke and guides the player to the
            // second slot. The second confirm swaps in _hotokeIcon_3's hotoke and shows the change
            // button. Both calls pass slot index 0.
            if(_progress == MEMBER_NONE)
            {
                _progress = MEMBER_SELECT_1;
                confrim.SetActive(false);
                hotokeList_1.SetActive(false);
                partyMember_2.SetActive(true);
                partyViewController.TutorialSelectChange(0, _hotokeIcon_2.hotokeData);
            }
            else if (_progress == MEMBER_SELECT_1)
            {
                _progress = MEMBER_SELECT_2;
                confrim.SetActive(false);
                hotokeList_2.SetActive(false);
                change.SetActive(true);
                partyViewController.TutorialSelectChange(0, _hotokeIcon_3.hotokeData);
            }
        }

        public void TutorialSelectPartyMemberSlot_3()
        {
            partyViewController.TutorialSelectPartyMemberSlot(partyMemberView_3);
            partyMember_2.SetActive(false);
            hotokeList_2.SetActive(true);
        }

        public void TutorialSelectIcon_3()
        {
            iconPointer_2.SetActive(false);
            confrim.SetActive(true);
        }

        /// <summary>
        /// Sends FORMATION progress. The reply hides the change guide, shows the equipment panel,
        /// switches the member display mode and marks FORMATION cleared locally.
        /// </summary>
        public void ClickChangeButton()
        {
            Protocol_TutorialParty.Send(new RequestTutorialParty()
            {
                flag = (int)Consts.TutorialProgress.FORMATION
            }, ReceiveTutorialParty);
        }

        private void ReceiveTutorialParty(ResponseCommon<ResponseTutorialParty> obj)
        {
            change.SetActive(false);
            equip.SetActive(true);
            partyViewController.TutorialSwitchPartyMemberDisplayMode();
            GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.FORMATION);
        }
    }
}
