/*
 * Runs the duty assignment screen, where owned hotoke are placed into six seats: two each for
 * cooking, cleaning and farm duty. SetDutyViewData stores the server's duty state, a deep-copied
 * editable member list and the party list. SetDutyView then rebuilds everything from them: it
 * makes a view record per owned hotoke, sorts and filters the records, reuses or creates a list
 * icon for each, and adds a seat icon and unassign button for each assigned hotoke. Manual
 * assignment, random assignment and unassign buttons all edit the copied member list and then call
 * SetDutyView again. A one-second timer refreshes the remaining time while a duty runs, and the
 * finish effect ends in a result view built from dutyFinishData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Brasatia.Common;
using Brasatia.Protocol;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Garden.Dutystart;
using Brasatia.Protocol.Garden.Dutyfinish;

using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;

using UniRx;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;




namespace Brasatia.Garden
{
    public class DutyView : ViewBase
    {
        public enum EffectType
        {
            EFFECT_DUTY_START = 0,
            EFFECT_DUTY_FINISH = 1,
        }
        /// <summary>
        /// Flat seat indexes in the order cooking, cleaning, farm, two seats each; these match the
        /// seat order of the DutyMemberListIdxList constants.
        /// </summary>
        public class MemberIdxList
        {
            public const int CookingSlot1 = 0;
            public const int CookingSlot2 = 1;
            public const int CleaningSlot1 = 2;
            public const int CleaningSlot2 = 3;
            public const int FarmSlot1 = 4;
            public const int FarmSlot2 = 5;
        }
        /// <summary>
        /// Duty type numbers as they appear in server data (ResponseGardenDutyMember.type); note
        /// Farm is 2 and Cleaning is 3, which differs from the cooking, cleaning, farm order of the
        /// seat arrays.
        /// </summary>
        public class DutyType
        {
            public const int Cooking = 1;
            public const int Farm = 2;
            public const int Cleaning = 3;
        }
        /// <summary>
        /// Icon kind stored in HotokeViewData.duty_type; Hakoniwa is not a real duty and is only
        /// set by SetShowHotokeList for a party member that has no duty seat.
        /// </summary>
        public class DutyIconType
        {
            public const int Cooking = 1;
            public const int Farm = 2;
            public const int Cleaning = 3;
            public const int Hakoniwa = 4;
        }
        /// <summary>
        /// Maps a duty seat to a position in the six-element arrays dutySetAreaList,
        /// unAssignButtons and resultHotokeIconAnchors; GetMemberListIdx and ShowResultView convert
        /// DutyType plus slot id into these values.
        /// </summary>
        public class DutyMemberListIdxList
        {
            public const int Cooking = 0;
            public const int Cleaning = 1;
            public const int Farm = 2;
            public const int CookingSlot1 = 0;
            public const int CookingSlot2 = 1;
            public const int CleaningSlot1 = 2;
            public const int CleaningSlot2 = 3;
            public const int FarmSlot1 = 4;
            public const int FarmSlot2 = 5;
        }
        public class SlotIdxList
        {
            public const int Slot1 = 0;
            public const int Slot2 = 1;
        }

        /// <summary>
        /// Indexes into resultGetValuteTexts; the first three are reached as result type minus one
        /// (cooking 1 becomes 0, farm 2 becomes 1, cleaning 3 becomes 2), the rest are the total
        /// and the coin counts before and after.
        /// </summary>
        public enum ResultTextType
        {
            GET_VALUE_TEXT_COOKING = 0,
            GET_VALUE_TEXT_FARM = 1,
            GET_VALUE_TEXT_CLEANING = 2,
            GET_TOTAL_VALUE_TEXT = 3,
            BEFORE_VALUE_TEXT = 4,
            AFTER_VALUE_TEXT = 5,
        }

        private const int DUTY_TYPE_MAXNUM = 3;

        private const int DUTY_SLOT_ID_MAXNUM = 2;
        /// <summary>
        /// Three duty types times two seats; sizes the per-seat flag list in SetDutyList and caps
        /// the random assignment.
        /// </summary>
        private const int DUTY_MEMBER_MAXNUM = 6;

        public Action OnClickExecDutyButton;
        public Action OnClickBackButton;
        public Action OnClickMainMenuButton;
        public Action OnFinishDuty;
        /// <summary>
        /// Parent objects for the seat icons, indexed by the DutyMemberListIdxList seat values in
        /// the listed order.
        /// </summary>
        [NamedArray("COOK_ADDIMG1", "COOK_ADDIMG2", "CLEAN_ADDIMG1", "CLEAN_ADDIMG2", "FARM_ADDIMG1", "FARM_ADDIMG2")]
        public Image[] dutySetAreaList;
        /// <summary>
        /// One unassign button per seat, same index order as dutySetAreaList; SetUnAssignButtons
        /// rewires each on every rebuild.
        /// </summary>
        [NamedArray("COOK_UNASSIGN1", "COOK_UNASSIGN2", "CLEAN_UNASSIGN1", "CLEAN_UNASSIGN2", "FARM_UNASSIGN1", "FARM_UNASSIGN2")]
        public List<Button> unAssignButtons;
        public Image listInputImage;
        public Image bgInputImage;
        public GameObject dialogRandomConfirmGObjOriginal;
        public GameObject dutyResultView;

        public Button circleCloseButton;
        public Button roundedCornersCloseButton;
        public Button buttonCancel;
        public Button buttonRandom;
        public Button buttonExecDuty;
        public Button buttonMainMenu;
        public Button buttonFilter;
        public Button buttonDesc;
        /// <summary>
        /// Sort direction flag, flipped by SwitchSortOrder and pushed into sortButton; the sort
        /// itself reads sortButton.IsA(), not this field.
        /// </summary>
        bool isAscOrDesc;
        public switchAWithBButton sortButton;

        public GameObject listAnchor;
        public GameObject topUiObj;
        public GameObject dutyWaitingView;
        public DutyAddArea dutyAddArea;

        public GameObject hotokeListPrefab;

        /// <summary>
        /// List icons are kept here across rebuilds and found again by hotoke id in
        /// CreateListPrefab; nothing in this class destroys them.
        /// </summary>
        public List<GameObject> currentListPrefabs = new List<GameObject>();
        public List<GardenModel.HotokeViewData> showHotokeList = new List<GardenModel.HotokeViewData>();

        /// <summary>
        /// Seat icons made by DutyListPrefabsAddAssignedItem; unlike the list icons, they are
        /// destroyed and recreated on every SetDutyView.
        /// </summary>
        public List<GameObject> currentDutyListPrefabs = new List<GameObject>();
        public List<GardenModel.HotokeViewData> showDutyHotokeList = new List<GardenModel.HotokeViewData>();

        public GameObject dutyFinishEffectObj;

        /// <summary>
        /// Party seating used by GetPartySlotByPartyList to mark which hotoke are in the party.
        /// </summary>
        public List<ResponseGardenParty> partyList = null;
        /// <summary>
        /// Server duty state; its finish_at being non-empty is what SetDutyView treats as a duty in
        /// progress.
        /// </summary>
        public ResponseGardenDuty dutyData = null;
        /// <summary>
        /// Source for ShowResultView; nothing in this class assigns it, so it has to be set from
        /// outside before the result view is shown.
        /// </summary>
        public ResponseGardenDutyfinish dutyFinishData = null;
        /// <summary>
        /// Editable copy of dutyData.member made by CloneDutyMemberData; all assignment edits go
        /// here so the server state in dutyData stays untouched until submission.
        /// </summary>
        public List<ResponseGardenDutyMember> dutyMemberList = null;

        public DutyAdvController advController;

        public Sprite[] faceIconList;

        // ListPrefab
        public const float LIST_WIDTH = 109f;
        public const float LIST_HEIGHT = 109f;
        public const float LIST_MARGIN_X = 8f;
        public const float LIST_MARGIN_Y = 8f;

        /// <summary>
        /// Position restored by SetListAnchorRectTransform each time the view is rebuilt; the z
        /// value is left as it is.
        /// </summary>
        public const float LIST_ANCHOR_DEFAULT_X = -350f;
        public const float LIST_ANCHOR_DEFAULT_Y = -54f;

        public const int LIST_COLUMN_COUNT = 7;

        public List<GameObject> currentResulthotokeCells;
        public GameObject[] resultHotokeIconAnchors;

        public GameObject[] resultIconObjects;
        public Text[] resultGetValuteTexts;
        public Image resultInputArea;
        public Button resultOkButton;

        public HotokeFilterSettingView hotokeFilterSettingViewPrefab;

        private HotokeFilterSettingView hotokeFilterSettingView;

        public HotokeDetailView hotokeDetailViewPrefab;

        private HotokeDetailView hotokeDetailView;

        public HotokeSlotController hotokeSlotController;

        public GameObject dutyProgressView;
        public Text dutyProgressRemainingTimeText;

        public bool IsEnableExecButton => isEnableExecButton;
        /// <summary>
        /// Only a flag read through IsEnableExecButton; changing it does not touch buttonExecDuty's
        /// interactable state.
        /// </summary>
        private bool isEnableExecButton = true;

        public GameObject dutyRewardPopup;

        public Canvas rootCanvas;

        public GardenController gardenController;

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }


        protected override void Release()
        {

        }

        /// <summary>
        /// Creates the filter and detail views first and waits for their DoInitialize, because the
        /// filter's confirm button is subscribed below and SetDutyView later calls
        /// hotokeFilterSettingView.Sort and IsMatchFilter.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            EnableExecButton();
            hotokeFilterSettingView = Instantiate(hotokeFilterSettingViewPrefab, transform);

            yield return hotokeFilterSettingView.DoInitialize();
            // The filter view starts hidden and is opened by buttonFilter; its confirm button
            // rebuilds the list so the new filter takes effect.
            hotokeFilterSettingView.gameObject.SetActive(false);

            hotokeDetailView = Instantiate(hotokeDetailViewPrefab, transform);
            yield return hotokeDetailView.DoInitialize();

            hotokeSlotController.Initialize();

            circleCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            circleCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickBackButton();
            });
            roundedCornersCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            roundedCornersCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickBackButton();
            });
            buttonCancel.SetPlaySE(SeId.ID_00002_CANCEL);
            buttonCancel.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickBackButton();
            });
            buttonFilter.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonFilter.onClick.AsObservable().Subscribe(_ =>
            {
                hotokeFilterSettingView.gameObject.SetActive(true);
            });
            hotokeFilterSettingView.buttonConfirm.onClick.AsObservable().Subscribe(_ =>
            {
                SetDutyView(false, false);
            });
            buttonDesc.SetPlaySE(SeId.ID_00003_SELECT);
            buttonDesc.onClick.AsObservable().Subscribe(_ =>
            {
                SwitchSortOrder();
            });
            buttonExecDuty.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonExecDuty.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickExecDutyButton();
            });
            buttonRandom.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonRandom.onClick.AsObservable().Subscribe(_ =>
            {
                ShowRandomDialog();
            });
            // Shows the initial sort state on the toggle; isAscOrDesc starts as false.
            sortButton.Set(isAscOrDesc);


            resultInputArea.SetPlaySE(SeId.ID_00001_CONFIRM);
            resultInputArea.OnPointerClickAsObservable().Subscribe(_ =>
            {
                OnResultScreen();
            });

            resultOkButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            resultOkButton.OnPointerClickAsObservable().Subscribe(_ =>
            {
                OnResultScreen();
            });

            // Polls once a second but only acts while the progress view is active; AddTo ties the
            // subscription to this game object, so destroying the view stops the timer.
            Observable.Interval(TimeSpan.FromSeconds(1.0)).Where(_ => dutyProgressView != null && dutyProgressView.activeSelf).Subscribe(_ =>
            {
                UpdateRemainTimeText();
            }).AddTo(gameObject);
            advController.Initialize();
            yield return null;
        }

        /// <summary>
        /// Closes the result view and replaces dutyData with an idle state: no finish time and
        /// every seat of the three types set to hotoke 0. SetDutyView(false, true) then sees an
        /// empty finish_at and switches back to the waiting layout.
        /// </summary>
        private void OnResultScreen()
        {
            Debug.Log("is Result Click");
            dutyResultView.SetActive(false);
            dutyData = new ResponseGardenDuty();
            dutyData.member = new List<ResponseGardenDutyMember>();
            dutyData.finish_at = string.Empty;
            // Builds types 1 to 3 with slot ids 1 and 2, matching the 1-based ids used in server
            // data.
            for (int i = 1; i <= DUTY_TYPE_MAXNUM; i++)
            {
                var m = new ResponseGardenDutyMember();
                m.type = i;
                m.slot = new List<ResponseGardenDutyMemberSlot>();
                for (int j = 1; j <= DUTY_SLOT_ID_MAXNUM; j++)
                {
                    m.slot.Add(new ResponseGardenDutyMemberSlot { slot_id = j, hotoke_id = 0 });
                }
                dutyData.member.Add(m);
            }
            gardenController.SetPawnVisible(true);
            ShowTopView();
            SetDutyView(false, true);
            advController.EndAdv();
        }

        /// <summary>
        /// Flips the direction and rebuilds without touching the executing or waiting panels.
        /// </summary>
        private void SwitchSortOrder()
        {
            isAscOrDesc = !isAscOrDesc;
            sortButton.Set(isAscOrDesc);
            SetDutyView(false, false);
        }

        /// <summary>
        /// Deep copy: fresh member and slot objects, so changing a hotoke_id in the result never
        /// changes setDutyData. Every member must have a non-null slot list, and every slot in it
        /// must be non-null.
        /// </summary>
        public List<ResponseGardenDutyMember> CloneDutyMemberData(List<ResponseGardenDutyMember> setDutyData)
        {
            var cloneData = new List<ResponseGardenDutyMember>();
            foreach (var v in setDutyData)
            {
                var d = new ResponseGardenDutyMember();
                d.slot = new List<ResponseGardenDutyMemberSlot>();
                d.type = v.type;
                foreach (var sourceSlot in v.slot)
                {
                    var s = new ResponseGardenDutyMemberSlot();
                    s.hotoke_id = sourceSlot.hotoke_id;
                    s.slot_id = sourceSlot.slot_id;
                    d.slot.Add(s);
                }
                cloneData.Add(d);
            }

            return cloneData;
        }

        /// <summary>
        /// Shows the time until dutyData.finish_at, or the placeholder when there is no finish time
        /// or it has passed. Example: a finish time 1 hour, 2 minutes and 3 seconds from now gives
        /// a span that is added to DateTime(0) and prints "01:02:03".
        /// </summary>
        private void UpdateRemainTimeText()
        {
            string format = "{0}";
            if (string.IsNullOrEmpty(dutyData.finish_at))
            {
                dutyProgressRemainingTimeText.text = string.Format(format, "--:--:--");
            }
            else
            {
                var remain = DateTime.Parse(dutyData.finish_at) - TimeSystemManager.Instance.Now;
                if (remain.TotalSeconds < 0d)
                {
                    dutyProgressRemainingTimeText.text = string.Format(format, "--:--:--");
                }
                else
                {
                    dutyProgressRemainingTimeText.text = string.Format(format, new DateTime(0).Add(remain).ToString("HH:mm:ss"));
                }
            }
        }

        // Memberは提出用当番のデータを作るのに使用するのは表示側と干渉しないように送信用のみ
        public void SetDutyViewData(List<ResponseGardenParty> setPartyList, ResponseGardenDuty setDutyData)
        {
            SetDutyData(setDutyData);
            SetDutyMemberList(CloneDutyMemberData(setDutyData.member));
            SetPartyList(setPartyList);
        }

        /// <summary>
        /// Full rebuild of the screen from dutyData, dutyMemberList and partyList. The two flags
        /// are set when entering from outside or returning from the result screen; only then are
        /// the executing and waiting panels switched and the finish time checked. Internal edits
        /// pass false for both and redraw only the lists.
        /// </summary>
        public void SetDutyView(bool isCallFromOutSideScreen, bool isCallFromResultScreen)
        {

            // Clears any pending seat selection so a tap on a list icon after the rebuild cannot
            // assign into a stale seat.
            hotokeSlotController.selectedSlot.Value = null;

            // finish_at must not be null here; an empty string means no duty is running.
            bool isExecuting = dutyData.finish_at.Length != 0;

            if (isCallFromOutSideScreen || isCallFromResultScreen)
            {
                bool isWaiting = !isExecuting;
                SetExecutingView(isExecuting);
                SetWaitingView(isWaiting);
            }
            // 実行中の時は表示を更新する
            bool isUpdateExecutingStatus = (isCallFromOutSideScreen || isCallFromResultScreen) && isExecuting;
            if (isUpdateExecutingStatus)
            {
                UpdateDutyStatus();
            }

            // The order matters. The list data is cleared and the seat icons destroyed before
            // rebuilding, and the records are sorted before SetDutyList, which uses list order as
            // sibling order.
            SetListAnchorRectTransform();
            DestroyPossessionList();
            DestroyDutyList();
            SetShowHotokeList();
            // Sort's return value is not used, so SetDutyList lays out showHotokeList in whatever
            // order Sort leaves it.
            hotokeFilterSettingView.Sort(showHotokeList, sortButton.IsA());
            SetDutyList();

        }

        // 表示専用の所持リストデータを作る
        private void SetShowHotokeList()
        {
            foreach (var h in GameData.Instance.hotoke)
            {
                var hotokeId = h.hotoke_id;
                var master = Hotoke.GetMaster(hotokeId);
                if (master == null)
                {
                    continue;
                }
                //所持仏の表示データを作る
                var showData = new GardenModel.HotokeViewData(master, h);
                // 編成の座席をデータ化する
                showData.slot_id = GetPartySlotByPartyList(hotokeId);
                // Scans all six seats for this hotoke; setting j and i to their limits makes both
                // loop conditions fail after their increments, so the first match wins.
                for (int i = 0; i < DUTY_TYPE_MAXNUM; i++)
                {
                    for (int j = 0; j < DUTY_SLOT_ID_MAXNUM; j++)
                    {
                        // A null seat entry is skipped; an empty seat holds hotoke_id 0 and simply
                        // does not match an owned hotoke.
                        if (dutyMemberList[i].slot[j] == null) continue;
                        if (dutyMemberList[i].slot[j].hotoke_id != hotokeId) continue;
                        showData.duty_slot = dutyMemberList[i].slot[j].slot_id;
                        showData.duty_type = dutyMemberList[i].type;
                        // 見つかったら両方のループを抜ける
                        j = DUTY_SLOT_ID_MAXNUM;
                        i = DUTY_TYPE_MAXNUM;
                    }
                }
                // 当番に就いておらず編成に入っている場合は箱庭アイコンにする
                showData.duty_type = (0 == showData.duty_slot && -1 != showData.slot_id) ? DutyIconType.Hakoniwa : showData.duty_type;
                showHotokeList.Add(showData);
            }
        }

        /// <summary>
        /// Places every record's list icon in sorted order, adds a seat icon and unassign button
        /// for each seated hotoke, then hides the unassign buttons of seats nobody was placed in.
        /// </summary>
        private void SetDutyList()
        {
            var memberSetedFlagList = new List<bool>(Enumerable.Repeat<bool>(false, DUTY_MEMBER_MAXNUM));

            // 当番リストの生成処理
            for (int i = 0; i < showHotokeList.Count; i++)
            {
                var showData = showHotokeList[i];

                // フィルター条件に合っていないものは非表示にする
                bool isMatchFilter = hotokeFilterSettingView.IsMatchFilter(showData);

                var listPrefab = CreateListPrefab(i, showData, isMatchFilter);
                listPrefab.transform.SetSiblingIndex(i);

                if (showData.duty_slot == 0) continue;
                //置いてるときのUI出し
                SetDutySlotView(showData, listPrefab);
                // Example: duty_type 3 (Cleaning) with duty_slot 2 maps to seat index 3, so flag 3
                // is set and unAssignButtons[3] is wired.
                var repeatedSlotIndex = GetMemberListIdx(showData.duty_type, showData.duty_slot);
                memberSetedFlagList[repeatedSlotIndex] = true;
                SetUnAssignButtons(true, repeatedSlotIndex, showData.duty_slot, showData.duty_type, showData.master.hotoke_id);
            }

            // 削除ボタン設置処理を呼んでない座席の削除ボタンを消す
            for (int i = 0; i < DUTY_MEMBER_MAXNUM; i++)
            {
                if (!memberSetedFlagList[i])
                {
                    SetUnAssignButtons(false, i, 0, 0, 0);
                }
            }
        }

        //リストプレハブの生成処理
        private GameObject CreateListPrefab(int showHotokeIdx, GardenModel.HotokeViewData hotokeData, bool isMatchFilter)
        {
            var searchedListObj = currentListPrefabs
                .SingleOrDefault(_each =>
                    _each.GetComponent<GardenHotokeIcon>().currentHotokeData.userHotoke.hotoke_id == hotokeData.userHotoke.hotoke_id);
            GameObject instantiatedListPrefab;
            if (searchedListObj != null)
            {
                instantiatedListPrefab = searchedListObj;
            }
            else
            {
                instantiatedListPrefab = Instantiate(hotokeListPrefab, listAnchor.transform);
                currentListPrefabs.Add(instantiatedListPrefab);
            }

            instantiatedListPrefab.name += showHotokeIdx;

            SetListPrefabController(instantiatedListPrefab, hotokeData);
            //表示非表示
            instantiatedListPrefab.SetActive(isMatchFilter);
            return instantiatedListPrefab;
        }

        /// <summary>
        /// Works out the seat index from duty type and slot, then puts a separate icon for this
        /// hotoke under that seat's area.
        /// </summary>
        private void SetDutySlotView(GardenModel.HotokeViewData hotokeData, GameObject listPrefab)
        {
            var done_slot = hotokeData.duty_slot;
            var duty_type = hotokeData.duty_type;
            var hotoke_id = hotokeData.master.hotoke_id;
            var idx = GetMemberListIdx(duty_type, done_slot);
            var next_idx = idx;
            DutyListPrefabsAddAssignedItem(currentDutyListPrefabs, next_idx, listPrefab, hotokeData);
        }

        //リスト側大本の制御
        private void SetListAnchorRectTransform()
        {
            var listAnchorRect = listAnchor.GetComponent<RectTransform>();
            var objectController = listAnchor.GetComponent<GUIObjectController>();
            if (objectController != null)
            {
                objectController.isMove = false;
                listAnchorRect.anchoredPosition3D = new Vector3(LIST_ANCHOR_DEFAULT_X, LIST_ANCHOR_DEFAULT_Y, listAnchorRect.anchoredPosition3D.z);

            }

        }

        private void SetDutyData(ResponseGardenDuty setDutyData)
        {
            this.dutyData = setDutyData;
        }

        private void SetDutyMemberList(List<ResponseGardenDutyMember> setDutyMemberList)
        {
            this.dutyMemberList = setDutyMemberList;
        }

        private void SetPartyList(List<ResponseGardenParty> setPartyList)
        {
            this.partyList = setPartyList;
        }

        private void SetExecutingView(bool isExecuting)
        {
            dutyProgressView.gameObject.SetActive(isExecuting);
        }

        private void SetWaitingView(bool isWaiting)
        {


            dutyAddArea.SwitchImage(isWaiting);
            dutyWaitingView.SetActive(isWaiting);
        }

        /// <summary>
        /// Runs only when a duty is in progress, so finish_at is non-empty. When the finish time
        /// has been reached it raises OnFinishDuty, then it refreshes the time text either way.
        /// </summary>
        private void UpdateDutyStatus()
        {
            if (IsFinishDuty(dutyData.finish_at))
            {
                Debug.Log("is duty finish");
                OnFinishDuty();
            }
            UpdateRemainTimeText();

        }
        /// <summary>
        /// True once the current time from TimeSystemManager reaches the parsed finish time.
        /// </summary>
        private bool IsFinishDuty(string finishDateStr)
        {
            return TimeSystemManager.Instance.Now >= DateTime.Parse(finishDateStr);
        }

        /// <summary>
        /// Rebinds a list icon to the current record. Because the callback properties are
        /// reassigned, a reused icon never keeps handlers from an earlier rebuild. A tap assigns
        /// into the selected seat, a seat report from the icon assigns there, and a hold opens the
        /// detail view.
        /// </summary>
        private void SetListPrefabController(GameObject listPrefab, GardenModel.HotokeViewData hotokeData)
        {

            var _uiView = listPrefab.GetComponent<GardenHotokeIcon>();
            _uiView.rootCanvas = rootCanvas;
            _uiView.anchorObjcet = listAnchor;
            _uiView.parentObjcet = topUiObj;
            _uiView.SetData(hotokeData, true, GardenHotokeIcon.ViewType.DUTY_EDIT);
            _uiView.OnClick = () =>
            {
                TryAssign(hotokeData);
            };
            _uiView.OnAssignSlot = a =>
            {
                // Moves the hotoke from its current seat (duty_slot, duty_type) to the seat the
                // icon reports; a hotoke with no seat passes slot 0, so Assign does not refill an
                // old seat.
                Assign(hotokeData.duty_slot, a.slotId, hotokeData.duty_type, a.dutyType, hotokeData.master.hotoke_id);
            };
            _uiView.OnHold = () =>
            {
                ShowHotokeDetail(hotokeData);
            };
        }

        //当番リストの座席表示処理
        private void DutyListPrefabsAddAssignedItem(List<GameObject> dutyListPrefabs, int dutySetAreaListIdx, GameObject listPrefab, GardenModel.HotokeViewData hotokeData)
        {
            var instantiatedPrefab = GameObject.Instantiate(hotokeListPrefab, dutySetAreaList[dutySetAreaListIdx].transform);
            var _uiView = instantiatedPrefab.GetComponent<GardenHotokeIcon>();
            _uiView.rootCanvas = rootCanvas;
            _uiView.anchorObjcet = listAnchor;
            _uiView.parentObjcet = topUiObj;
            instantiatedPrefab.name = listPrefab.name + hotokeData.duty_type + hotokeData.duty_slot;

            _uiView.SetData(hotokeData, false, GardenHotokeIcon.ViewType.DUTY_EDIT);

            dutyListPrefabs.Add(instantiatedPrefab);
        }

        /// <summary>
        /// Shows or hides one seat's unassign button. When shown, old listeners are removed first
        /// so repeated rebuilds don't stack up calls. A click passes target slot 0, which makes
        /// Assign clear this hotoke from the member list.
        /// </summary>
        private void SetUnAssignButtons(bool isActive, int idx, int slotId, int dutyType, int hotokeId)
        {
            unAssignButtons[idx].gameObject.SetActive(isActive);
            if (isActive)
            {
                unAssignButtons[idx].onClick.RemoveAllListeners();
                unAssignButtons[idx].SetPlaySE(SeId.ID_00002_CANCEL);
                unAssignButtons[idx].onClick.AddListener(() =>
                {
                    Assign(slotId, 0, dutyType, 0, hotokeId);
                });
            }
        }

        /// <summary>
        /// Only clears the record list; the list icons stay in currentListPrefabs for reuse.
        /// </summary>
        private void DestroyPossessionList()
        {
            showHotokeList.Clear();

        }

        // 当番リストの全設置分destroy
        private void DestroyDutyList()
        {
            for (int i = 0; i < currentDutyListPrefabs.Count; i++)
            {
                if (currentDutyListPrefabs[i] != null)
                {
                    Destroy(currentDutyListPrefabs[i]);
                }
            }
            currentDutyListPrefabs.Clear();
            showDutyHotokeList.Clear();
        }

        /// <summary>
        /// Turns a DutyType and a 1-based slot id into a seat index. Slot 1 gives the first seat of
        /// the type and any other slot gives the second; an unknown type gives 0. Example: Farm (2)
        /// with slot 1 gives 4.
        /// </summary>
        private int GetMemberListIdx(int dutyType, int slotId)
        {
            int m_idx = slotId - 1;
            switch (dutyType)
            {
                case DutyType.Cooking: return (m_idx == 0) ? DutyMemberListIdxList.CookingSlot1 : DutyMemberListIdxList.CookingSlot2;
                case DutyType.Cleaning: return (m_idx == 0) ? DutyMemberListIdxList.CleaningSlot1 : DutyMemberListIdxList.CleaningSlot2;
                case DutyType.Farm: return (m_idx == 0) ? DutyMemberListIdxList.FarmSlot1 : DutyMemberListIdxList.FarmSlot2;
                default: return 0;
            }
        }

        /// <summary>
        /// Returns the party slot of the first party entry with this hotoke id, or -1 when it is
        /// not in the party; partyList must have been set.
        /// </summary>
        public int GetPartySlotByPartyList(int hotokeId)
        {
            foreach (var partyData in partyList)
            {
                if (partyData.hotoke_id == hotokeId)
                {
                    return partyData.slot_id;
                }
            }
            return -1;
        }

        public void ShowHotokeDetail(GardenModel.HotokeViewData hotokeData)
        {
            hotokeDetailView.gameObject.SetActive(true);
            hotokeDetailView.SetView(hotokeData);
        }



        /// <summary>
        /// Does nothing unless a seat was selected first in hotokeSlotController. Otherwise it
        /// plays the confirm sound itself instead of the slot controller's, and moves the hotoke
        /// into that seat.
        /// </summary>
        private void TryAssign(GardenModel.HotokeViewData hotokeData)
        {
            if (hotokeSlotController.selectedSlot.Value == null)
            {
                return;
            }

            hotokeSlotController.NotPlaySE();
            SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            Assign(hotokeData.duty_slot, hotokeSlotController.selectedSlot.Value.slotId, hotokeData.duty_type, hotokeSlotController.selectedSlot.Value.dutyType, hotokeData.master.hotoke_id);
        }


        // 当番リストを設定IDを更新する。
        public void Assign(int beforeSlot, int afterSlot, int beforeType, int afterType, int hotokeId)
        {
            hotokeSlotController.NotPlaySE();
            hotokeSlotController.selectedSlot.Value = null;

            Debug.Log("Assign slot=" + beforeSlot + "->" + afterSlot + " type=" + beforeType + "->" + afterType);

            if (beforeSlot == afterSlot && beforeType == afterType)
            {
                return;
            }
            // 当番から外す
            if (afterSlot <= 0)
            {
                // The break only leaves the inner loop, so the same hotoke is cleared from a seat
                // in each duty type.
                for (int i = 0; i < dutyMemberList.Count; i++)
                {
                    for (int j = 0; j < dutyMemberList[i].slot.Count; j++)
                    {
                        if (dutyMemberList[i].slot[j].hotoke_id == hotokeId)
                        {
                            dutyMemberList[i].slot[j].hotoke_id = 0;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Stays 0 when the target seat is empty or is not found, which leaves the old seat
                // empty after the swap.
                int replacedHotokeId = 0;

                // 置き先の座席に設定し、元々いた仏を保存しておく
                for (int i = 0; i < dutyMemberList.Count; i++)
                {
                    if (dutyMemberList[i].type != afterType)
                    {
                        continue;
                    }
                    for (int j = 0; j < dutyMemberList[i].slot.Count; j++)
                    {
                        if (dutyMemberList[i].slot[j].slot_id == afterSlot)
                        {
                            replacedHotokeId = dutyMemberList[i].slot[j].hotoke_id;
                            dutyMemberList[i].slot[j].hotoke_id = hotokeId;
                            break;
                        }
                    }
                }
                // beforeSlot 0 means the hotoke was not seated, for example a party member shown
                // with the Hakoniwa type; the seat's previous occupant is then dropped rather than
                // moved.
                if (beforeSlot > 0)
                {
                    // 元の座席には置き先にいた仏を入れる
                    for (int i = 0; i < dutyMemberList.Count; i++)
                    {
                        if (dutyMemberList[i].type != beforeType)
                        {
                            continue;
                        }
                        for (int j = 0; j < dutyMemberList[i].slot.Count; j++)
                        {
                            if (dutyMemberList[i].slot[j].slot_id == beforeSlot)
                            {
                                dutyMemberList[i].slot[j].hotoke_id = replacedHotokeId;
                                break;
                            }
                        }
                    }
                }
            }

            SetDutyView(false, false);
        }




        /// <summary>
        /// Asks for confirmation only if at least one seat is filled, since random assignment
        /// clears all current seats.
        /// </summary>
        public void ShowRandomDialog()
        {
            int assignedHotokeCount = 0;
            foreach (var m in dutyMemberList)
            {
                foreach (var s in m.slot)
                {
                    if (s.hotoke_id != 0)
                    {
                        assignedHotokeCount++;
                    }
                }
            }

            if (assignedHotokeCount >= 1)
            {
                CreateDialogRandomConfirmPopup();
            }
            else
            {
                ExecRandomSetting();
            }
        }

        /// <summary>
        /// Clears the first two seats of the first three members, so it needs the usual three-type,
        /// two-seat layout.
        /// </summary>
        private void UnassignHotokeIdFromDutyMemberList()
        {
            // データ側の初期化
            for (int i = 0; i < DUTY_TYPE_MAXNUM; i++)
            {
                for (int j = 0; j < DUTY_SLOT_ID_MAXNUM; j++)
                {
                    dutyMemberList[i].slot[j].hotoke_id = 0;
                }
            }
        }

        // 表示側の初期化
        private void UnassignDutyFromShowHotokeList()
        {
            for (int i = 0; i < showHotokeList.Count; i++)
            {
                showHotokeList[i].duty_type = 0;
                showHotokeList[i].duty_slot = 0;
            }
        }

        /// <summary>
        /// Fills seats with randomly chosen owned hotoke in pairs, each pair in a different duty
        /// type chosen at random. With exactly one owned hotoke nothing changes. With none, all
        /// seats are cleared and nothing is placed.
        /// </summary>
        public void ExecRandomSetting()
        {
            hotokeSlotController.selectedSlot.Value = null;
            if (GameData.Instance.hotoke.Count == 1)
            {
                return;
            }

            List<int> hotokeRandomList = new List<int>();
            foreach (var userData in GameData.Instance.hotoke)
            {
                hotokeRandomList.Add(userData.hotoke_id);
            }

            UnassignHotokeIdFromDutyMemberList();
            UnassignDutyFromShowHotokeList();

            // 採用人数決定
            int setMemberNum;
            // The number placed is the largest even count up to six, so every used duty gets a
            // full pair. Example: 5 owned gives 4, 4 gives 4, and 9 gives 6.
            if (hotokeRandomList.Count < DUTY_MEMBER_MAXNUM)
            {
                // 奇数なら１人減らして２人組にする
                if (hotokeRandomList.Count % DUTY_SLOT_ID_MAXNUM == 0)
                {
                    setMemberNum = hotokeRandomList.Count;
                }
                else
                {
                    setMemberNum = hotokeRandomList.Count - 1;
                }
            }
            else
            {
                setMemberNum = DUTY_MEMBER_MAXNUM;
            }

            // 当番の種類をランダムに選ぶための番地リスト
            List<int> randomPriority = new List<int> { 0, 1, 2 };

            int randomPriorityIdx = 0;
            int dutyTypeProperyCount = 0;
            int randomSlotPropery = 0;
            for (int i = 1; i <= setMemberNum; i++)
            {
                var randomHotokeList = UnityEngine.Random.Range(0, hotokeRandomList.Count);
                var hotokeId = hotokeRandomList[randomHotokeList];
                hotokeRandomList.RemoveAt(randomHotokeList);

                // The seat counter wraps from 2 back to 0, and at 0 a new duty is drawn. Example
                // with 4 placed: picks 1 and 2 fill seats 0 and 1 of one random duty, and picks 3
                // and 4 fill a different one.
                randomSlotPropery = randomSlotPropery < DUTY_SLOT_ID_MAXNUM ? randomSlotPropery : 0;
                if (randomSlotPropery == 0)
                {
                    // 重複しないように選んだ種類をリストから削除する
                    randomPriorityIdx = UnityEngine.Random.Range(0, randomPriority.Count);
                    dutyTypeProperyCount = randomPriority[randomPriorityIdx];
                    randomPriority.RemoveAt(randomPriorityIdx);
                }
                this.dutyMemberList[dutyTypeProperyCount].slot[randomSlotPropery].hotoke_id = hotokeId;
                randomSlotPropery++;

            }

            //表示側も更新
            SetDutyView(false, false);
        }

        // 当番を実行できるかどうか
        public bool CanExecDuty()
        {
            bool isCanExec = true;
            int canExecSetCount = 0;
            foreach (var m in dutyMemberList)
            {
                int isAssignedSlotCount = 0;
                foreach (var s in m.slot)
                {
                    if (s.hotoke_id != 0)
                    {
                        isAssignedSlotCount++;
                    }
                }
                if (isAssignedSlotCount == 1)
                {
                    isCanExec = false;
                    break;
                }
                if (isAssignedSlotCount == 2)
                {
                    canExecSetCount++;
                }
            }
            if (canExecSetCount == 0)
            {
                isCanExec = false;
            }
            return isCanExec;
        }

        public void HideTopView()
        {
            topUiObj.SetActive(false);
        }

        public void ShowTopView()
        {
            topUiObj.SetActive(true);
        }

        /// <summary>
        /// Hides the garden pawns and stops voice playback, then waits for the duty-start scene to
        /// finish.
        /// </summary>
        public IEnumerator PlayEffectDutyStart(ResponseGardenDutystart res)
        {
            Debug.Log("start effect duty start: est=" + res.finish_at + " conversation_id=" + res.conversation.conversation_id + " duty_type=" + res.conversation.duty_type + " hotoke_ids=" + string.Join(",", res.conversation.hotoke_ids.Select(a => a.ToString()).ToArray()));
            gardenController.SetPawnVisible(false);
            CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.VOICE);
            yield return advController.PlayDutyStartAdv(res);
        }

        /// <summary>
        /// Hides the close button for the whole finish sequence. The scene calls
        /// OnCompleteDutyFinishEffect, which builds the result view. After the scene, a reward
        /// popup is created on the door canvas only when there are rewards.
        /// </summary>
        public IEnumerator PlayEffectDutyFinish(ResponseGardenDutyfinish res)
        {
            circleCloseButton.gameObject.SetActive(false);
            gardenController.SetPawnVisible(false);
            CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.VOICE);
            Debug.Log("start effect duty finish: conversation_id=" + res.conversation.conversation_id + " duty_type=" + res.conversation.duty_type + " hotoke_ids=" + string.Join(",", res.conversation.hotoke_ids.Select(a => a.ToString()).ToArray()));
            yield return advController.PlayDutyFinishAdv(res, OnCompleteDutyFinishEffect);

            if (res.reward.Count > 0)
            {
                var dutyRewardPopupObj = Instantiate(dutyRewardPopup, advController.finishView.doorCanvas.transform).GetComponent<DutyRewardPopup>();
                dutyRewardPopupObj.SetItem(res.reward);
            }

            circleCloseButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves the result view onto the finish scene's door canvas and resets its scale and
        /// position, because SetParent keeps world placement. It then puts the screen back into the
        /// waiting layout before showing the result.
        /// </summary>
        public void OnCompleteDutyFinishEffect()
        {
            dutyResultView.transform.SetParent(advController.finishView.doorCanvas.transform);
            dutyResultView.transform.localScale = Vector3.one;
            dutyResultView.transform.localPosition = Vector3.zero;

            dutyFinishEffectObj.SetActive(true);
            GUIObjectController objCntrl = dutyFinishEffectObj.GetComponent<GUIObjectController>();

            bool dutyProgressView_active = false;
            bool dutyAddView_active = !dutyProgressView_active;
            dutyFinishEffectObj.SetActive(dutyProgressView_active);
            dutyProgressView.SetActive(dutyProgressView_active);
            dutyAddArea.SwitchImage(dutyAddView_active);
            dutyWaitingView.SetActive(dutyAddView_active);


            PlayDutyFinishTalk();
        }

        public void PlayDutyFinishTalk()
        {
            ShowResultView();
        }

        /// <summary>
        /// Makes the result view visible and destroys the previous result icons. If dutyFinishData
        /// is set, it places an icon for each seated hotoke and sets each duty's outcome icon and
        /// the coin figures.
        /// </summary>
        public void ShowResultView()
        {
            dutyResultView.SetActive(true);

            foreach (GameObject resultObj in currentResulthotokeCells)
            {
                Destroy(resultObj);
            }

            currentResulthotokeCells.Clear();

            if (dutyFinishData != null)
            {
                foreach (var md in dutyFinishData.member)
                {
                    foreach (var fmSlotdata in md.slot)
                    {
                        if (fmSlotdata.hotoke_id != 0)
                        {
                            GameObject targetLocalInstantiateAnchorObj = null;
                            var summandNum = 0;
                            switch (md.type)
                            {
                                case DutyType.Cleaning:
                                    summandNum = DutyMemberListIdxList.CleaningSlot1;
                                    break;
                                case DutyType.Cooking:
                                    summandNum = DutyMemberListIdxList.CookingSlot1;
                                    break;
                                case DutyType.Farm:
                                    summandNum = DutyMemberListIdxList.FarmSlot1;
                                    break;
                            }
                            // Example: Farm (type 2) with slot_id 2 uses offset 4 plus 1, which is
                            // anchor 5; an unknown type keeps offset 0.
                            targetLocalInstantiateAnchorObj = resultHotokeIconAnchors[fmSlotdata.slot_id - 1 + summandNum];

                            var instantiatedObj = Instantiate(hotokeListPrefab).GetComponent<GardenHotokeIcon>();
                            instantiatedObj.anchorObjcet = targetLocalInstantiateAnchorObj;
                            instantiatedObj.parentObjcet = targetLocalInstantiateAnchorObj;
                            instantiatedObj.transform.SetParent(targetLocalInstantiateAnchorObj.transform);
                            instantiatedObj.name += md.type + fmSlotdata.slot_id;
                            var localPosision = targetLocalInstantiateAnchorObj.transform.localPosition;
                            instantiatedObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                            instantiatedObj.transform.localScale = new Vector3(1f, 1f, 1f);
                            var hotoMasterData = Hotoke.GetMaster(fmSlotdata.hotoke_id);
                            // Single throws unless exactly one owned hotoke has this id, so every
                            // result hotoke must still be in GameData.Instance.hotoke.
                            var hotoUserData = GameData.Instance.hotoke.Single(a => a.hotoke_id == fmSlotdata.hotoke_id);
                            var hotoViewData = new GardenModel.HotokeViewData(hotoMasterData, hotoUserData);
                            currentResulthotokeCells.Add(instantiatedObj.gameObject);
                            instantiatedObj.SetData(hotoViewData, false, GardenHotokeIcon.ViewType.DUTY_RESULT);
                        }
                    }
                }
                var total = 0;
                foreach (var detailResult in dutyFinishData.results)
                {
                    // Exactly one of the three icons is shown. is_great 1 shows great, otherwise a
                    // quantity of 1 or more shows success, otherwise failed. resultIconObjects is
                    // indexed by the raw type, while the value texts use type minus one.
                    if (detailResult.is_great == 1)
                    {
                        resultIconObjects[detailResult.type].transform.Find("GreatIcon").gameObject.SetActive(true);
                        resultIconObjects[detailResult.type].transform.Find("SuccessIcon").gameObject.SetActive(false);
                        resultIconObjects[detailResult.type].transform.Find("FailedIcon").gameObject.SetActive(false);

                    }
                    else if (detailResult.quantity >= 1)
                    {
                        resultIconObjects[detailResult.type].transform.Find("GreatIcon").gameObject.SetActive(false);
                        resultIconObjects[detailResult.type].transform.Find("SuccessIcon").gameObject.SetActive(true);
                        resultIconObjects[detailResult.type].transform.Find("FailedIcon").gameObject.SetActive(false);
                    }
                    else
                    {
                        resultIconObjects[detailResult.type].transform.Find("GreatIcon").gameObject.SetActive(false);
                        resultIconObjects[detailResult.type].transform.Find("SuccessIcon").gameObject.SetActive(false);
                        resultIconObjects[detailResult.type].transform.Find("FailedIcon").gameObject.SetActive(true);

                    }

                    // A duty's value text is only written when it earned something; only those
                    // amounts go into the total.
                    if (detailResult.quantity >= 1)
                    {
                        total += detailResult.quantity;
                        resultGetValuteTexts[detailResult.type - 1].text = detailResult.quantity.ToString();
                    }

                }

                resultGetValuteTexts[(int)ResultTextType.GET_TOTAL_VALUE_TEXT].text = total.ToString();
                // The before amount is derived as the final coin count minus this duty's total.
                // Example: furniture_coin 150 and total 30 show 120 before and 150 after.
                resultGetValuteTexts[(int)ResultTextType.BEFORE_VALUE_TEXT].text = (dutyFinishData.furniture_coin - total).ToString();
                resultGetValuteTexts[(int)ResultTextType.AFTER_VALUE_TEXT].text = dutyFinishData.furniture_coin.ToString();
            }
        }

        /// <summary>
        /// Opens a confirmation popup as a child of this view. Close and cancel just destroy it;
        /// confirm runs the random assignment first and then destroys it.
        /// </summary>
        public void CreateDialogRandomConfirmPopup()
        {
            var dialogRandomConfirmGObj = GameObject.Instantiate(dialogRandomConfirmGObjOriginal);
            dialogRandomConfirmGObj.gameObject.transform.SetParent(this.gameObject.transform);
            CommonPopup confirmView = dialogRandomConfirmGObj.GetComponent<CommonPopup>();
            confirmView.Initialize();

            InitRectTransformStretch(dialogRandomConfirmGObj.GetComponent<RectTransform>());
            System.Action closeAction = () =>
                {
                    Destroy(dialogRandomConfirmGObj.gameObject);
                };

            confirmView.closeButton.onClick.AsObservable().Subscribe(_ =>
            {
                closeAction();
            });
            confirmView.cancelButton.onClick.AsObservable().Subscribe(_ =>
            {
                closeAction();
            });
            confirmView.confrimButton.onClick.AsObservable().Subscribe(_ =>
            {
                ExecRandomSetting();
                closeAction();
            });
        }

        /// <summary>
        /// Resets offsets, scale and position after SetParent: offsetMin becomes zero and offsetMax
        /// becomes (1, 1), so the result relative to the parent depends on the anchors already set
        /// on the prefab.
        /// </summary>
        public void InitRectTransformStretch(RectTransform rectTransform)
        {
            rectTransform.offsetMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }

        public void EnableExecButton()
        {
            isEnableExecButton = true;
        }

        public void DisableExecButton()
        {
            isEnableExecButton = false;
        }


        /// <summary>
        /// Message for the rule CanExecDuty checks: each duty that is used needs both seats filled.
        /// </summary>
        public void CreateNotCanExecConfirmPopup()
        {
            CommonDialog.ShowConfirmDialog("１つの当番につき２人設定する必要があります。");
        }
    }


}
