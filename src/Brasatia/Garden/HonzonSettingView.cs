/*
 * Runs the party-editing screen, which shows a sorted list of the player's hotoke and a row of
 * slot areas where slot 0 is the leader. SetData rebuilds everything from tempSlotData, a working
 * copy of slot rows that pair slot_id with hotoke_id. Icon callbacks, slot clicks and unassign
 * buttons all go through Assign, which edits tempSlotData and calls SetData again. Confirming the
 * filter and toggling sort order also call SetData. Initialize must finish before SetData, because
 * SetData sorts through the filter view that Initialize creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Garden;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Brasatia.Garden.GardenModel;
using UniRx.Triggers;

namespace Brasatia.Garden
{
    public class HonzonSettingView : ViewBase
    {
        public enum SetPositionType
        {
            LEADER,
            RIGHT,
            LEFT,
            OTHER1,
            OTHER2,
            OTHER3,
        }

        /// <summary>
        /// These are invoked without a null check, so the owner must set both actions before the
        /// buttons can be pressed.
        /// </summary>
        public Action OnClickCloseButton;
        public Action OnClickConfirmButton;
        public Transform[] partySetAreaList;
        public List<Button> unAssignButtons;
        public Image listInputImage;
        public Image bgInputImage;
        public Button buttonClose;
        public Button buttonCancel;
        public Button buttonConfirm;
        public Button buttonFilter;
        public Button buttonDesc;
        /// <summary>
        /// Starts false; buttonDesc flips it, and SetData passes it to the filter view's Sort.
        /// </summary>
        private bool isAscOrDesc = false;
        public switchAWithBButton sortButton;
        public List<GameObject> hotokeViewItemList = new List<GameObject>();
        public List<GameObject> assignedHotokeViewItemList = new List<GameObject>();
        public List<GardenModel.HotokeViewData> hotokeViewDataList = new List<GardenModel.HotokeViewData>();
        public List<GardenModel.HotokeViewData> assignedHotokeViewDataList = new List<GardenModel.HotokeViewData>();
        public GameObject listAnchor;
        public GameObject topUiObj;
        public GardenHotokeIcon gardenHotokeIconPrefab;

        /// <summary>
        /// Callers read this flag through IsEnableHonzonSettingConfirmButton; Initialize resets it
        /// to true.
        /// </summary>
        private bool isEnableHonzonSettingConfirmButton = true;

        /// <summary>
        /// SetData copies the list, but the row objects are shared with whoever passed them in, so
        /// Assign's hotoke_id edits also show in those rows.
        /// </summary>
        public List<ResponseGardenParty> tempSlotData;
        public const float LIST_WIDTH = 110;
        public const float LIST_HEIGHT = 126;
        public const float LIST_MARGIN_X = 8;
        public const float LIST_MARGIN_Y = 8;
        public const float LIST_ANCHOR_DEFAULT_X = -390;
        public const float LIST_ANCHOR_DEFAULT_Y = 56f;
        public const int LIST_COLUMN_COUNT = 7;
        private const float LEADER_ICON_WIDTH = 126;
        private const float LEADER_ICON_HEIGHT = 126;
        private const float LEADER_GAUGE_MARGIN_Y = 6;

        /// <summary>
        /// The slot entry picked first in ClickAssignedHotokeIcon; it is null when no first click
        /// is waiting for a second.
        /// </summary>
        [NonSerialized]
        public HotokeViewData selectedSettingHotoke;

        public Canvas rootCanvas;

        public HotokeFilterSettingView hotokeFilterSettingViewPrefab;
        private HotokeFilterSettingView hotokeFilterSettingView;

        public HotokeDetailView hotokeDetailViewPrefab;
        private HotokeDetailView hotokeDetailView;

        public HotokeSlotController hotokeSlotController;

        public bool IsEnableHonzonSettingConfirmButton => isEnableHonzonSettingConfirmButton;

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        protected override IEnumerator Initialize()
        {
            EnableConfirmButton();

            // The filter view is created and initialized before any SetData can sort through it,
            // then kept hidden until buttonFilter shows it.
            hotokeFilterSettingView = Instantiate(hotokeFilterSettingViewPrefab, this.transform);
            yield return hotokeFilterSettingView.DoInitialize();
            hotokeFilterSettingView.gameObject.SetActive(false);

            // HotokeDetailView's own Initialize hides it, so it stays hidden until
            // ShowHotokeDetail.
            hotokeDetailView = Instantiate(hotokeDetailViewPrefab, this.transform);
            yield return hotokeDetailView.DoInitialize();

            hotokeSlotController.Initialize();

            buttonClose.SetPlaySE(SeId.ID_00002_CANCEL);
            buttonClose.onClick.AsObservable().Subscribe(_ => {
                OnClickCloseButton();
            });

            buttonCancel.SetPlaySE(SeId.ID_00002_CANCEL);
            buttonCancel.onClick.AsObservable().Subscribe(_ => {
                OnClickCloseButton();
            });

            buttonFilter.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonFilter.onClick.AsObservable().Subscribe(_ => {
                hotokeFilterSettingView.gameObject.SetActive(true);
            });

            // Confirming filter settings rebuilds from the current working slots, so assignments
            // not yet confirmed are kept.
            hotokeFilterSettingView.buttonConfirm.onClick.AsObservable().Subscribe(_ => {
                SetData(tempSlotData);
            });


            buttonDesc.SetPlaySE(SeId.ID_00003_SELECT);
            buttonDesc.onClick.AsObservable().Subscribe(_ => { SwitchSortOrder();});

            buttonConfirm.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonConfirm.onClick.AsObservable().Subscribe(_ => { OnClickConfirmButton(); });

            sortButton.Set(isAscOrDesc);

            yield return null;
        }

        void SwitchSortOrder()
        {
            isAscOrDesc = !isAscOrDesc;
            sortButton.Set(isAscOrDesc);
            SetData(tempSlotData);
        }


        /// <summary>
        /// Creates the list icon at index i and adds it to hotokeViewItemList.
        /// </summary>
        private GardenHotokeIcon CreateListIcon(int i)
        {
            var clone = Instantiate(gardenHotokeIconPrefab, this.listAnchor.transform).GetComponent<GardenHotokeIcon>();
            clone.rootCanvas = this.rootCanvas;
            clone.anchorObjcet = this.listAnchor;
            clone.parentObjcet = this.topUiObj;
            // The icon is also tracked in hotokeViewItemList so that later SetData calls can reuse
            // it by hotoke_id.
            clone.name += i;
            hotokeViewItemList.Add(clone.gameObject);
            return clone;
        }

        /// <summary>
        /// Rebuilds the whole screen from slotData: slot icons are destroyed and recreated, list
        /// icons are reused by member id and created when the list has grown or a member has none.
        /// </summary>
        public void SetData(List<ResponseGardenParty> slotData)
        {
            // Any pending slot selection is dropped and every unassign button is hidden; only
            // occupied slots get theirs back further down.
            hotokeSlotController.selectedSlot.Value = null;
            unAssignButtons.ForEach(a => a.gameObject.SetActive(false));
            // When Assign passes tempSlotData itself, this replaces it with a new list holding the
            // same rows.
            tempSlotData = new List<ResponseGardenParty>(slotData);

            // Slot icons are always rebuilt from scratch, so the old ones are destroyed; the null
            // check skips entries that are already gone.
            foreach (var assignHotokeObj in this.assignedHotokeViewItemList)
            {
                if (assignHotokeObj != null)
                {
                    Destroy(assignHotokeObj);
                }
            }
            assignedHotokeViewItemList.Clear();
            hotokeViewDataList.Clear();
            assignedHotokeViewDataList.Clear();

            foreach (var userHotoke in SingletonObject<GameData>.Instance.hotoke)
            {
                // Until the GARDEN_PARTY tutorial is cleared, only the hotoke with id 35 is
                // listed.
                if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.GARDEN_PARTY) && userHotoke.hotoke_id != 35)
                    continue;

                var master = Hotoke.GetMaster(userHotoke.hotoke_id);
                if(master != null)
                {
                    var viewData = new HotokeViewData(master, userHotoke);
                    // SingleOrDefault throws if one hotoke sits in two slot rows, so each listed
                    // hotoke may appear in at most one. A slot_id of -1 marks a hotoke that is in
                    // no slot.
                    var setData = tempSlotData.SingleOrDefault(a => a.hotoke_id == viewData.master.hotoke_id);
                    viewData.slot_id = (setData == null) ? -1 : setData.slot_id;
                    hotokeViewDataList.Add(viewData);
                }
            }

            // Sorting happens before icons are placed, so the index i below is the display
            // position.
            hotokeFilterSettingView.Sort(hotokeViewDataList, isAscOrDesc);

            if (hotokeViewDataList.Count >= 1)
            {
                for (int i = 0; i < hotokeViewDataList.Count; ++i)
                {
                    var viewData = hotokeViewDataList[i];
                    bool isAssigned = IsAssigned(viewData.master.hotoke_id);
                    // Slot 0 is the leader slot; the flag is passed to the list icon's SetData.
                    bool isLeader = isAssigned && viewData.slot_id == 0;
                    // ▽▽▽▽▽ all icons
                    if (i + 1 > this.hotokeViewItemList.Count)
                    {
                        var clone = CreateListIcon(i);

                        clone.SetData(viewData, true, GardenHotokeIcon.ViewType.PARTY_EDIT, isLeader);

                        clone.OnClick = () =>
                        {
                            TryAssign(viewData);
                        };

                        clone.OnHold = () =>
                        {
                            ShowHotokeDetail(viewData);
                        };
                        clone.OnAssignSlot = (a) =>
                        {
                            Assign(viewData.slot_id, a.slotId, viewData.master.hotoke_id);
                        };
                    }
                    else
                    {
                        // An existing icon showing the same hotoke_id is reused, or a new one is
                        // created if there is none. SetSiblingIndex then moves it to position i to
                        // follow the new sort order.
                        var cloneObj = hotokeViewItemList.Find(each => each.GetComponent<GardenHotokeIcon>().currentHotokeData.userHotoke.hotoke_id == hotokeViewDataList[i].userHotoke.hotoke_id);
                        if (cloneObj == null)
                        {
                            cloneObj = CreateListIcon(i).gameObject;
                        }
                        cloneObj.transform.SetSiblingIndex(i);

                        var clone = cloneObj.GetComponent<GardenHotokeIcon>();
                        clone.SetData(viewData, true, GardenHotokeIcon.ViewType.PARTY_EDIT, isLeader);

                        // Callbacks are reassigned on every rebuild because each pass makes a new
                        // HotokeViewData whose slot_id reflects the latest tempSlotData.
                        clone.OnClick = () =>
                        {
                            TryAssign(viewData);
                        };

                        clone.OnHold = () =>
                        {
                            ShowHotokeDetail(viewData);
                        };

                        clone.OnAssignSlot = (a) =>
                        {
                            // Moves this hotoke from its current slot, or from -1 if it is only in
                            // the list, into the slot the icon reports.
                            Assign(viewData.slot_id, a.slotId, viewData.master.hotoke_id);
                        };
                    }
                    // △△△△△ all icons

                    // ▽▽▽▽▽ assigned icons
                    if (isAssigned)
                    {
                        // partySetAreaList and unAssignButtons are indexed by slot_id, so both
                        // need an entry for every slot id in the data.
                        var clone = Instantiate(gardenHotokeIconPrefab, partySetAreaList[viewData.slot_id].transform).GetComponent<GardenHotokeIcon>();
                        if (viewData.slot_id == 0)
                        {
                            clone.transform.localScale = Vector3.one;
                        }
                        clone.rootCanvas = this.rootCanvas;
                        clone.anchorObjcet = this.listAnchor;
                        clone.parentObjcet = this.topUiObj;
                        // Slot icons get false as the second argument and no leader flag, and no
                        // click callbacks are set on them here.
                        clone.SetData(viewData, false, GardenHotokeIcon.ViewType.PARTY_EDIT, false);

                        assignedHotokeViewItemList.Add(clone.gameObject);

                        unAssignButtons[viewData.slot_id].gameObject.SetActive(true);
                        // The same button objects persist across rebuilds, so listeners are
                        // cleared first; without this, each SetData would stack another unassign
                        // handler.
                        unAssignButtons[viewData.slot_id].onClick.RemoveAllListeners();
                        unAssignButtons[viewData.slot_id].SetPlaySE(SeId.ID_00002_CANCEL);
                        unAssignButtons[viewData.slot_id].onClick.AddListener(() =>
                        {
                            // An afterSlot of -1 makes Assign write 0 into this slot's row, which
                            // empties it.
                            Assign(viewData.slot_id, -1, viewData.master.hotoke_id);
                        });
                    }
                    // △△△△△ assigned icons
                }
            }
        }

        bool IsAssigned(int hotokeId)
        {
            return tempSlotData.Any(a => a.hotoke_id == hotokeId);
        }

        public void ShowHotokeDetail(HotokeViewData hData)
        {
            hotokeDetailView.gameObject.SetActive(true);
            hotokeDetailView.SetView(hData);
        }
        public void ClickAssignedHotokeIcon(HotokeViewData hData, GardenHotokeIcon targetCtrl)
        {
            // Works as a two-click swap: the first click marks a slot, a second click on the same
            // slot clears the mark, and a click on another slot swaps the two through Assign.
            if (selectedSettingHotoke == null)
            {
                selectedSettingHotoke = hData;
                targetCtrl.SetSelectedImage(true);
            }
            else
            {
                if(selectedSettingHotoke.slot_id == hData.slot_id)
                {
                    selectedSettingHotoke = null;
                    targetCtrl.SetSelectedImage(false);
                }
                else
                {
                    Assign(selectedSettingHotoke.slot_id, hData.slot_id, selectedSettingHotoke.master.hotoke_id);

                    selectedSettingHotoke = null;

                    targetCtrl.SetSelectedImage(false);
                }
            }
        }

        public void TryAssign(HotokeViewData data)
        {
            // 選択中の枠がない場合は処理を抜ける
            if (hotokeSlotController.selectedSlot.Value == null)
            {
                return;
            }

            // NotPlaySE is called on the slot controller and the confirm sound is played here
            // instead.
            hotokeSlotController.NotPlaySE();
            SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            // The target slotId is read as an argument before Assign clears selectedSlot, so this
            // order must be kept.
            Assign(data.slot_id, hotokeSlotController.selectedSlot.Value.slotId, data.master.hotoke_id);
        }

        public void Assign(int beforeSlot, int afterSlot, int hotokeId)
        {
            hotokeSlotController.NotPlaySE();
            hotokeSlotController.selectedSlot.Value = null;

            Debug.Log("Assign " + beforeSlot + "->" + afterSlot);

            // Equal slots change nothing and skip the rebuild, but the selection above is still
            // cleared.
            if (beforeSlot == afterSlot)
                return;

            if (afterSlot == -1)
            {
                tempSlotData.Single(a => a.slot_id == beforeSlot).hotoke_id = 0;
            }
            else
            {
                // The target's previous occupant is swapped back into beforeSlot. For example,
                // with slot 2 holding id 10 and slot 0 holding id 7, Assign(2, 0, 10) leaves slot
                // 0 with 10 and slot 2 with 7.
                var tempHotokeId = tempSlotData.Single(a => a.slot_id == afterSlot).hotoke_id;
                tempSlotData.Single(a => a.slot_id == afterSlot).hotoke_id = hotokeId;

                // When the hotoke comes from the list (beforeSlot -1), the target's previous
                // occupant leaves the party. Single throws unless exactly one row has the given
                // slot id.
                if (beforeSlot >= 0)
                {
                    tempSlotData.Single(a => a.slot_id == beforeSlot).hotoke_id = tempHotokeId;
                }
            }
            SetData(tempSlotData);
        }

        public void EnableConfirmButton()
        {
            isEnableHonzonSettingConfirmButton = true;
        }

        public void DisableConfirmButton()
        {
            isEnableHonzonSettingConfirmButton = false;
        }
    }
}
