/*
 * Runs an equipment-editing screen for one selected character. SetUp deep-copies the equipment and
 * character lists, wires the view's buttons and list-selection stream, and draws the inventory and
 * the equip slots. Selecting a slot, tapping an inventory item or removing an item changes only
 * the copied hotokeData; Decision sends it through the model, and Cancel rebuilds the copies from
 * the model's lists so edits are discarded. lastSelectEquipSlotID is the shared state that decides
 * which slot a tapped item goes into and which slot icon is highlighted. The screen reports its
 * end on OnCloseView, and long presses open detail popups whose close handlers copy flags back
 * from GameData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using HotokeMaster = Brasatia.Common.Master.HotokeMaster;
using Brasatia.Formation;
using Brasatia.Tutorial;

namespace Brasatia.Formation
{
    public class EquipListViewController : MonoBehaviour
    {
        /// <summary>
        /// Published on OnCloseView by ResponsePartyEquipRequest once the equip request has
        /// completed.
        /// </summary>
        public const bool DECISION = true;
        /// <summary>
        /// Published on OnCloseView by Close, with no request sent.
        /// </summary>
        public const bool CANCEL = false;
        public FormationModel model;
        public EquipListView equipListView;
        /// <summary>
        /// Replaced by a new Subject on every SetUp, so listeners must subscribe after SetUp has
        /// run.
        /// </summary>
        public Subject<bool> OnCloseView;
        /// <summary>
        /// Drives both where SelectEquip puts a tapped item and which slot icon UpdateEquipSlotIcon
        /// draws as selected.
        /// </summary>
        private HotokeData.EquipSlotID lastSelectEquipSlotID;
        /// <summary>
        /// Holds the tapped item's serial only while SelectEquip applies it; reset to 0 afterwards.
        /// </summary>
        private int lastSelectEquipSerialID;
        public PartyView partyView;
        /// <summary>
        /// Working copy that every edit changes; it is deep-copied out of allHotokeData, so edits
        /// reach neither that list nor the model until SendPartyEquipRequest.
        /// </summary>
        public HotokeData hotokeData { get; private set; }
        public List<EquipData> allEquipData { get; private set; }
        public List<HotokeData> allHotokeData { get; private set; }

        /// <summary>
        /// Must run before any other member is used, because it creates OnCloseView and the working
        /// copies the handlers read.
        /// </summary>
        public void SetUp(List<EquipData> allEquipData, List<HotokeData> allHotokeData, int selectHotokeID)
        {
            // 初期化
            OnCloseView = new Subject<bool>();
            // Items with a rarity other than 99 always pass; an item with rarity 99 passes only
            // when its master hotoke_id equals selectHotokeID, so with selectHotokeID 5 one whose
            // master says 7 is dropped.
            this.allEquipData = CopyUtil.DeepCopy<List<EquipData>>(allEquipData).Where(each =>
            {
                return each.Rarity != 99 || each.GetMasterData().hotoke_id == selectHotokeID;
            }).ToList();
            this.allHotokeData = CopyUtil.DeepCopy<List<HotokeData>>(allHotokeData);
            // The character is looked up in the copied list by master hotoke_id and copied again,
            // giving hotokeData a separate instance.
            this.hotokeData = CopyUtil.DeepCopy<HotokeData>(this.allHotokeData.Find(each => each.data.hotoke_id == selectHotokeID));

            this.equipListView.Init();

            this.equipListView.characterImage.Id = selectHotokeID;
            this.equipListView.characterImage.Load();

            // 決定ボタン
            equipListView.decisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // The cancel handler reads model.GetAllEquipList and GetAllHotokeList when clicked, so
            // Cancel restores from the model's lists rather than from the edited copies.
            equipListView.decisionButton.OnClickAsObservable().Subscribe(_ => Decision()).AddTo(this); ;
            // キャンセルボタン
            equipListView.cancelButton.OnClickAsObservable().Subscribe(_ => Cancel(model.GetAllEquipList(), model.GetAllHotokeList(), selectHotokeID)).AddTo(this);
            // 戻るボタン
            equipListView.returnButton.OnClickAsObservable().Subscribe(_ => Close()).AddTo(this);
            // ヘルプボタン
            equipListView.helpButton.OnClickAsObservable().Subscribe(_ => ShowHelp()).AddTo(this);

            // 装備リスト初期化
            equipListView.equipList.Initialize();
            // 装備リストのEquipIconの選択通知
            equipListView.equipList.OnSelectElement
                .Subscribe(element => SelectEquip(element.Data)).AddTo(this);

            // 所持装備の初期化
            UpdateInventoryEquipIcon(this.allEquipData);
            // 装備スロットのEquipIcon更新
            UpdateEquipSlotIcon(this.allEquipData, this.hotokeData);

            // Selecting slot 1 at the end gives an inventory tap a target slot straight away and
            // fills the detail text for that slot.
            SelectEquipIconSlot(HotokeData.EquipSlotID.slotID_1);
        }

        /// <summary>
        /// Resets the working copies to the given lists but keeps the view open; nothing is
        /// published on OnCloseView.
        /// </summary>
        private void Cancel(List<EquipData> allEquipData, List<HotokeData> allHotokeData, int selectHotokeID)
        {
            CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00002_CANCEL);
            // As in SetUp, rarity 99 items are kept only when they belong to the selected
            // character.
            this.allEquipData = CopyUtil.DeepCopy<List<EquipData>>(allEquipData).Where(each =>
            {
                return each.Rarity != 99 || each.GetMasterData().hotoke_id == selectHotokeID;
            }).ToList();
            this.allHotokeData = CopyUtil.DeepCopy<List<HotokeData>>(allHotokeData);
            this.hotokeData = CopyUtil.DeepCopy<HotokeData>(this.allHotokeData.Find(each => each.data.hotoke_id == selectHotokeID)); ;
            // 所持装備の初期化
            UpdateInventoryEquipIcon(this.allEquipData);
            // 装備スロットのEquipIcon更新
            UpdateEquipSlotIcon(this.allEquipData, this.hotokeData);

            SelectEquipIconSlot(HotokeData.EquipSlotID.slotID_1);
        }

        private void Close()
        {
            CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00002_CANCEL);
            // The edited hotokeData is simply abandoned; no request is sent.
            OnCloseView.OnNext(CANCEL);
        }

        private void ShowHelp()
        {
            // Loads the help prefab from the tutorial asset bundle, initializes it and places it
            // in the front UI layer.
            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "EquipHelpPopup");
            var popup = GameObject.Instantiate(prefab).GetComponent<TutorialPopup>();
            popup.Initialize();
            CalbeTia.Manager.HeaderManager.SetFrontUI(popup.gameObject);
            var popupRect = popup.GetComponent<RectTransform>();
            // Zero offsets put the popup's edges on its anchors, so it covers whatever area its
            // anchors span.
            var stretch = Vector2.zero;
            popup.GetComponent<RectTransform>().offsetMin = stretch;
            popupRect.offsetMax = stretch;
        }

        /// <summary>
        /// 確定処理
        /// </summary>
        private void Decision()
        {
            // Set when an item in one of this character's slots also sits in a slot of another
            // character in GameData.
            var existSameEquipWithCurrentHoteke = false;
            // 選ばれた装備が他に装備されているかチェック
            foreach (HotokeData.EquipSlotID slotId in Enum.GetValues(typeof(HotokeData.EquipSlotID)))
            {
                // A serial of 0 means an empty slot, which is skipped.
                var serial_id = hotokeData.GetEquipSerialID(slotId);
                if (serial_id != 0)
                {
                    // The flag is overwritten on every non-empty slot, so the break below is what
                    // keeps a true result; e.g. slot 2 holding serial 57 while another character
                    // has equip_slot1 57 gives true and stops the loop.
                    existSameEquipWithCurrentHoteke = GameData.Instance.hotoke.Any(each => each.hotoke_id != hotokeData.HotokeID
                    && (each.equip_slot1 == serial_id || each.equip_slot2 == serial_id || each.equip_slot3 == serial_id));
                }

                if (existSameEquipWithCurrentHoteke)
                {
                    break;
                }

            }
            // The request goes out only when the warning popup answers CONFIRM; any other result
            // leaves the screen open with its edits.
            if (existSameEquipWithCurrentHoteke)
            {
                // 装備変更ワーニングポップアップ
                var popup = Instantiate(equipListView.equipChangeWarnningPopupPref);
                CalbeTia.Manager.HeaderManager.SetFrontUI(popup.gameObject);
                var popupRect = popup.GetComponent<RectTransform>();
                var stretch = Vector2.zero;
                popup.GetComponent<RectTransform>().offsetMin = stretch;
                popupRect.offsetMax = stretch;
                popup.Initialize();
                popup.OnResult.Where(result => result == CommonPopup.Result.CONFIRM).Subscribe(_ =>
                {
                    SendPartyEquipRequest();
                }).AddTo(popup);
            }
            else
            {
                SendPartyEquipRequest();
            }
        }

        /// <summary>
        /// Skips the server request and runs the response handler directly, which unblocks input
        /// and publishes DECISION.
        /// </summary>
        public void TutorialEquipDecision()
        {
            ResponsePartyEquipRequest();
        }

        public void TutorialUpdateEquipSlotIcon(HotokeData hotoke, List<EquipData> equipList)
        {
            // Reads equipList[0], so the list must hold at least one item.
            Debug.Log(hotoke.HotokeID + " serial_id:" + equipList[0].SerialID);
            UpdateEquipSlotIcon(equipList, hotoke);
        }

        /// <summary>
        /// Slot icons are created once per slot id and kept in equipSlotIconBuffer; later calls
        /// only reload, clear, select and show or hide them.
        /// </summary>
        private void UpdateEquipSlotIcon(List<EquipData> allEquipListData, HotokeData hotokeData)
        {
            // ほとけの現在の等級に応じてスロットの数を変更
            var equipSlot = MasterDataManager.Data.HotokeRarity.Find(each => each.rarity == hotokeData.Rarity).equip_slot;

            // Enum.GetValues lists every EquipSlotID member, so every member gets an icon, even
            // ones hidden later.
            foreach (HotokeData.EquipSlotID slotID in Enum.GetValues(typeof(HotokeData.EquipSlotID)))
            {
                // インスタンス化されていなければ
                if (!equipListView.equipSlotIconBuffer.ContainsKey(slotID))
                {
                    // インスタンス化
                    var addEquipIcon = Instantiate(equipListView.equipSlotPref, equipListView.equipSlotHolder.transform);
                    addEquipIcon.Initialize();
                    // With the inner icon's Button removed, taps go to the slot's own Button and
                    // its listener below.
                    Destroy(addEquipIcon.equipIcon.GetComponent<Button>());

                    equipListView.equipSlotIconBuffer[slotID] = addEquipIcon;

                    // ボタンを押したときのイベント登録
                    addEquipIcon.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
                    // Each listener keeps its own loop slotID, so a tap selects the slot it was
                    // created for.
                    addEquipIcon.GetComponent<Button>().onClick.AddListener(() => { SelectEquipIconSlot(slotID); });
                    addEquipIcon.removeButton.SetPlaySE(SeId.ID_00002_CANCEL);
                    addEquipIcon.removeButton.onClick.AddListener(() => { RemoveEquipIconSlot(slotID); });

                    // An existing UILongPress is reused; assigning OnLongPress replaces any
                    // earlier handler instead of adding one.
                    if (addEquipIcon.gameObject.GetComponent<UILongPress>() == null)
                    {
                        addEquipIcon.gameObject.AddComponent<UILongPress>();
                    }
                    addEquipIcon.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
                    {
                        LongClickElement(addEquipIcon);
                    };
                }

                // 装備されていれば
                if (hotokeData.GetEquipSerialID(slotID) != 0)
                {
                    // 装備データ取得
                    var equipData = allEquipListData.Find(each => each.data.serial_id == hotokeData.GetEquipSerialID(slotID));
                    // 装備アイコン更新
                    equipListView.equipSlotIconBuffer[slotID].Load(equipData);
                    // 特別な表記
                    equipListView.equipSlotIconBuffer[slotID].enforce.SetActive(slotID == HotokeData.EquipSlotID.slotID_1 && equipData.GetMasterData().hotoke_id == this.hotokeData.HotokeID);
                    // イベント限定
                    var currentEventId = EventMaster.GetCurrentEventId;
                    // Shows an effect on the icon when EventLimitedEffect names this equip id as a
                    // target for the current event.
                    equipListView.equipSlotIconBuffer[slotID].equipIcon.ShowSpecialEffect(
                        EventLimitedEffect.GetSpecialEffectTarget(
                            currentEventId,
                            equipData.data.equip_id,
                            EventLimitedEffectMaster.SourceType.EQUIP
                        )
                    );
                    // 選択状態更新
                    equipListView.equipSlotIconBuffer[slotID].Select(this.lastSelectEquipSlotID == slotID);
                }
                else
                {
                    // クリア
                    equipListView.equipSlotIconBuffer[slotID].Clear();
                }
                // Slots whose integer value is above the rarity's equip_slot count are hidden
                // below; with equip_slot 2, slots with values 1 and 2 show and one with value 3 is
                // hidden.
                equipListView.equipSlotIconBuffer[slotID].Select(this.lastSelectEquipSlotID == slotID);
                // 表示非表示
                equipListView.equipSlotIconBuffer[slotID].gameObject.SetActive((int)slotID <= equipSlot);
            }
        }

        /// <summary>
        /// Opens the detail popup for a slot icon only when none is already open and the icon holds
        /// equipment.
        /// </summary>
        private void LongClickElement(EquipSlot addEquipIcon)
        {
            if (equipListView.equipDetailPopUp == null && addEquipIcon.equipIcon.EquipData != null)
            {
                equipListView.equipDetailPopUp = Instantiate(equipListView.equipDetailPopUpPref);
                // The popup pages through this character's equipped items in slot order; empty
                // slots give null from model.GetEquipData and are filtered out.
                var equipIDList = Enum.GetValues(typeof(HotokeData.EquipSlotID)).OfType<HotokeData.EquipSlotID>().ToList();
                var equipList = equipIDList.Select(
                    id => model.GetEquipData(hotokeData.GetEquipSerialID(id))
                ).Where(each => !(each == null)).ToList();

                CalbeTia.Manager.HeaderManager.SetFrontUI(equipListView.equipDetailPopUp.gameObject);
                var popupRect = equipListView.equipDetailPopUp.GetComponent<RectTransform>();
                var stretch = Vector2.zero;
                equipListView.equipDetailPopUp.GetComponent<RectTransform>().offsetMin = stretch;
                popupRect.offsetMax = stretch;

                equipListView.equipDetailPopUp.list = equipList;
                // The popup starts on the long-pressed item, matched by serial id.
                equipListView.equipDetailPopUp.selectIndex = equipList.FindIndex(a => a.SerialID == addEquipIcon.equipIcon.EquipData.SerialID);
                equipListView.equipDetailPopUp.onResultDestory = true;
                equipListView.equipDetailPopUp.Initialize();
                // On CLOSE the protected and awakened-image flags are copied from GameData into
                // the slot items and then the inventory items; First throws if a serial is missing
                // from GameData.equip.
                equipListView.equipDetailPopUp.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ =>
                {
                    // 強化後の状態を現在の状態に反映する
                    foreach (var equip in equipList)
                    {
                        var applyEquip = GameData.Instance.equip.First(e => e.serial_id == equip.SerialID);
                        equip.data.is_protected = applyEquip.is_protected;
                        equip.data.is_awakened_image = applyEquip.is_awakened_image;
                    }

                    // 所持装備の初期化
                    UpdateInventoryEquipIcon(this.allEquipData);
                    // These element objects are refreshed after UpdateInventoryEquipIcon has
                    // rebuilt the list from allEquipData, then redrawn with UpdateElement and a
                    // false flag.
                    var listdata = equipListView.equipList.elementBuffer.Select(each => each.Data).ToList();
                    foreach (var equip in listdata)
                    {
                        // 強化後の状態を現在の状態に反映する
                        var applyEquip = GameData.Instance.equip.First(e => e.serial_id == equip.SerialID);
                        equip.data.is_protected = applyEquip.is_protected;
                        equip.data.is_awakened_image = applyEquip.is_awakened_image;
                    }


                    equipListView.equipList.UpdateElement(listdata, false);
                }).AddTo(equipListView.equipDetailPopUp);

            }
        }

        /// <summary>
        /// Clears one slot in the working copy, redraws both lists, then reselects the same slot so
        /// it stays the target for the next tap.
        /// </summary>
        private void RemoveEquipIconSlot(HotokeData.EquipSlotID slotID)
        {
            hotokeData.RemoveEquip(slotID);

            // 所持装備のIcon装備表示を更新
            UpdateInventoryEquipIcon(this.allEquipData);
            // 装備スロットのEquipIcon更新
            UpdateEquipSlotIcon(this.allEquipData, this.hotokeData);
            SelectEquipIconSlot(slotID);
        }

        private void SelectEquipIconSlot(HotokeData.EquipSlotID slotID)
        {
            this.lastSelectEquipSlotID = slotID;
            // Only slots already created in equipSlotIconBuffer are highlighted here;
            // UpdateEquipSlotIcon creates any missing ones just after.
            var keys = equipListView.equipSlotIconBuffer.Keys;

            keys.ToList().ForEach(key =>
            {
                equipListView.equipSlotIconBuffer[key].Select(key == this.lastSelectEquipSlotID);
            });

            UpdateEquipSlotIcon(allEquipData, this.hotokeData);

            // The slot icon's EquipData, the slot 1 flag and the slot's integer value feed the
            // detail text.
            equipListView.UpdateText(this.hotokeData, equipListView.equipSlotIconBuffer[slotID].equipIcon.EquipData, lastSelectEquipSlotID == HotokeData.EquipSlotID.slotID_1, (int)slotID);
            equipListView.equipSlotIconBuffer[slotID].Select(true);
        }

        /// <summary>
        /// Redraws the inventory from the given list, marks elements whose serial is in
        /// hotokeData's slots, and shows the item count.
        /// </summary>
        private void UpdateInventoryEquipIcon(List<EquipData> equipList)
        {
            equipListView.equipList.UpdateElement(equipList, true);
            // Run after UpdateElement so the elements it leaves in elementBuffer have a long-press
            // handler.
            SetLongClickEquipListElement();
            equipListView.equipList.elementBuffer.ForEach(each =>
            {
                each.Select(this.hotokeData.IsContainsEquipSerialID(each.Data.SerialID));
            });
            equipListView.jintsuNumText.text = equipList.Count.ToString();
        }

        /// <summary>
        /// Puts the tapped item into the selected slot, plays a voice for it, and redraws both
        /// lists and the detail text.
        /// </summary>
        private void SelectEquip(EquipData equipData)
        {
            this.lastSelectEquipSerialID = equipData.data.serial_id;
            // No slot selected (the default 0), so a tap only updates the detail text and
            // changes no equipment.
            if (this.lastSelectEquipSlotID != default(HotokeData.EquipSlotID))
            {
                hotokeData.ChangeEquip(this.lastSelectEquipSlotID, this.lastSelectEquipSerialID);
                // The voice is looked up from the serial now stored in the slot, and plays only if
                // GetUserEquip finds that user equipment.
                var user_equip = EquipData.GetUserEquip(hotokeData.GetEquipSerialID(this.lastSelectEquipSlotID));
                if (user_equip != null)
                {
                    // ボイス再生
                    var playVoiceData = new SetEquipVoiceData(this.hotokeData.HotokeID);
                    playVoiceData.SetIsOriginal(new EquipData(user_equip));

                    // When the item is not original to this character, party members are checked
                    // for a match, skipping this character and empty positions (id 0) and stopping
                    // at the first match.
                    if (!playVoiceData.isOriginal)
                    {
                        // The party is the one currently chosen in partyView, read from the model.
                        var party = this.model.GetPartyData(this.partyView.GetCurrentSelectPartyNo());
                        var data = party.data;
                        var slotInfoList = data.slot;

                        // 編成メンツ
                        var targets = slotInfoList.Where(slot =>
                        {
                            return !(slot.hotoke_id == this.hotokeData.HotokeID);
                        }).ToList();

                        var targetLen = targets.Count;
                        for (var i = 0; i < targetLen; i++)
                        {
                            if (targets[i].hotoke_id == 0) continue;
                            // 装備者とキャラクターが一致するか確認
                            playVoiceData.SetIsOriginalTarget(targets[i].hotoke_id);
                            if (playVoiceData.isOriginalTarget) break;
                        }
                    }

                    // The voice id comes from the organize type of the selected slot, passed
                    // through GetVoiceData and GetSoundID.
                    StartCoroutine(playVoiceData.PlayVoice(playVoiceData.GetSoundID(playVoiceData.GetVoiceData((int)playVoiceData.GetOrgnizeType(this.lastSelectEquipSlotID)))));
                }

                // Cleared so the next tap starts from 0.
                this.lastSelectEquipSerialID = 0;
                // 所持装備のIcon装備表示を更新
                UpdateInventoryEquipIcon(this.allEquipData);
            }
            // 装備スロットのEquipIcon更新
            UpdateEquipSlotIcon(this.allEquipData, this.hotokeData);
            // Unlike SelectEquipIconSlot, the slot argument here is 0 and the text shows the
            // tapped item.
            equipListView.UpdateText(this.hotokeData, equipData, lastSelectEquipSlotID == HotokeData.EquipSlotID.slotID_1, 0);
        }

        /// <summary>
        /// 編成データに反映
        /// </summary>
        private void SendPartyEquipRequest()
        {
            // Input stays blocked until ResponsePartyEquipRequest, the callback passed to the
            // model, turns it back on.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
            // 決定通信
            this.model.SendProtocolEquipEquip(this.hotokeData, ResponsePartyEquipRequest);
        }


        /// <summary>
        /// 編成レスポンス取得
        /// </summary>
        private void ResponsePartyEquipRequest()
        {
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
            // Published only after the request has completed.
            OnCloseView.OnNext(DECISION);
        }

        /// <summary>
        /// Gives every element in elementBuffer a long-press handler that opens its detail popup.
        /// </summary>
        private void SetLongClickEquipListElement()
        {
            equipListView.equipList.elementBuffer.ForEach(element =>
            {
                if (element.gameObject.GetComponent<UILongPress>() == null)
                {
                    element.gameObject.AddComponent<UILongPress>();
                }
                element.gameObject.GetComponent<UILongPress>().OnLongPress = () =>
                {
                    ShowEquipDetail(element);
                };
            });
        }

        /// <summary>
        /// Opens at most one inventory detail popup; it pages through the data of all inventory
        /// elements in display order.
        /// </summary>
        private void ShowEquipDetail(CommonEquipIconElement element)
        {
            if (equipListView.equipList.equipDetailPopUp == null)
            {
                equipListView.equipList.equipDetailPopUp = Instantiate(equipListView.equipList.equipDetailPopUpPref);
                CalbeTia.Manager.HeaderManager.SetFrontUI(equipListView.equipList.equipDetailPopUp.gameObject);
                var popupRect = equipListView.equipList.equipDetailPopUp.GetComponent<RectTransform>();
                var stretch = Vector2.zero;
                equipListView.equipList.equipDetailPopUp.GetComponent<RectTransform>().offsetMin = stretch;
                popupRect.offsetMax = stretch;
                var listdata = equipListView.equipList.elementBuffer.Select(each => each.Data).ToList();
                equipListView.equipList.equipDetailPopUp.list = listdata;
                equipListView.equipList.equipDetailPopUp.onResultDestory = true;
                // IndexOf matches by reference, which holds because listdata comes from the same
                // element Data objects.
                equipListView.equipList.equipDetailPopUp.selectIndex = listdata.IndexOf(element.Data);
                equipListView.equipList.equipDetailPopUp.Initialize();
                equipListView.equipList.equipDetailPopUp.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ =>
                {
                    CloseDetailPopupAction();
                }).AddTo(equipListView.equipList.equipDetailPopUp);
            }
        }

        /// <summary>
        /// データ更新
        /// </summary>
        private void CloseDetailPopupAction()
        {
            // Mirrors the slot-popup close handler: the equipped items' flags are copied from
            // GameData, the inventory is rebuilt, and then the elements captured before the
            // rebuild are updated and redrawn.
            var listdata = equipListView.equipList.elementBuffer.Select(each => each.Data).ToList();
            var equipIDList = Enum.GetValues(typeof(HotokeData.EquipSlotID)).OfType<HotokeData.EquipSlotID>().ToList();
            var equipList = equipIDList.Select(
                id => model.GetEquipData(hotokeData.GetEquipSerialID(id))
            ).Where(each => !(each == null)).ToList();

            // 強化後の状態を現在の状態に反映する
            foreach (var equip in equipList)
            {
                var applyEquip = GameData.Instance.equip.First(e => e.serial_id == equip.SerialID);
                equip.data.is_protected = applyEquip.is_protected;
                equip.data.is_awakened_image = applyEquip.is_awakened_image;
            }

            // 所持装備の初期化
            UpdateInventoryEquipIcon(this.allEquipData);

            // 強化後の状態を現在の状態に反映する
            foreach (var equip in listdata)
            {
                var applyEquip = GameData.Instance.equip.First(e => e.serial_id == equip.SerialID);
                equip.data.is_protected = applyEquip.is_protected;
                equip.data.is_awakened_image = applyEquip.is_awakened_image;
            }
            equipListView.equipList.UpdateElement(listdata, false);
        }
    }
}
