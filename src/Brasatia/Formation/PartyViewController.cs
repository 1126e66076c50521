/*
 * Runs the party formation screen: Initialize takes the model from the controller, prepares the
 * PartyView, wires every member slot and screen button, and starts the formation voice and
 * idle-voice timer. ChangeParty is the central redraw: it reads one party from the model and
 * repaints the name, leader skill, icon and every member slot. Tab changes, leader changes, bulk
 * removals, popup results and closed equip or seat lists all end by calling it. Replacing a member
 * opens a hotoke list, sends an organize request through the model, and on the response closes the
 * list and plays a voice chosen by OrganizeVoiceData. The shared memberDisplayMode decides whether
 * filled slots show status or sockets. Initialize must run first because model and
 * onSelectPartyMember are set there, and OnDisable tears down the static voice timer and handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brasatia.Inventory;
using UniRx;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.ItemInventory;
using UnityEngine.UI;
using CalbeTia.Manager;
using Brasatia.Tutorial;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common.Master;
using CalbeTia.Sound;
using DG.Tweening;
using UnityEngine.Serialization;

namespace Brasatia.Formation
{
    public class PartyViewController : MonoBehaviour
    {
        /// <summary>
        /// Owner of the shared FormationModel; Initialize copies its model, so this must be
        /// assigned before Initialize runs.
        /// </summary>
        public FormationController contoroller;

        public PartyView partyView;
        /// <summary>
        /// Set in Initialize; all party, equip, seat and hotoke data is read and changed through
        /// this model.
        /// </summary>
        FormationModel model;

        /// <summary>
        /// PlayerPrefs key read by ShowPurifyDialog; a stored 0 makes it fall back to the current
        /// tab.
        /// </summary>
        private readonly string LATEST_SALLY_PARTY_INDEX = "latest_sally_party_index";

        /// <summary>
        /// Selects which of DisplayStatus or DisplaySocket the filled member slot views use.
        /// </summary>
        enum DisplayMode
        {
            status,
            socket
        }
        /// <summary>
        /// Set to status in Initialize, toggled by SwitchPartyMemberDisplayMode, forced to socket
        /// by CreateMultiEquipInfoPopup, and read by ChangeParty on every redraw.
        /// </summary>
        DisplayMode memberDisplayMode;

        /// <summary>
        /// Holds the most recently opened equip list; CloseEquipListView and the tutorial helpers
        /// act on this instance, so they need a list to be open.
        /// </summary>
        public EquipListViewController equipListViewController;
        /// <summary>
        /// Holds the most recently opened seat list, used the same way by CloseSeatListView and the
        /// seat tutorial helpers.
        /// </summary>
        public SeatListViewController seatListViewController;

        /// <summary>
        /// Emits the slot view each time SelectPartyMemberSlot opens the hotoke list; it is created
        /// in Initialize, so subscribers must attach after that.
        /// </summary>
        public Subject<PartyMemberView> onSelectPartyMember;

        PartyNameChangePopup partyNameChangePopup;
        /// <summary>
        /// Slot whose member is being replaced; SelectChange sends its slotID with the organize
        /// request.
        /// </summary>
        public PartyMemberView selectSlot;

        public TabController viewChangeTab;

        public IEnumerator Initialize()
        {
            model = contoroller.model;
            memberDisplayMode = DisplayMode.status;
            // The member view buffer is used right below, so the view must finish initializing
            // first.
            yield return partyView.DoInitialize();
            onSelectPartyMember = new Subject<PartyMemberView>();

            // For each slot, a tap on the portrait or eye opens the replacement list, and a long
            // press on either opens the detail popup. The leader symbol sets the leader, and the
            // equip and seat holders get their own buttons.
            for (int i = 0; i < partyView.partyMemberViewBuffer.Length; i++)
            {
                // Declared inside the loop body, so each lambda captures its own slot view rather
                // than the last one.
                PartyMemberView partyMemberView = partyView.partyMemberViewBuffer[i];
                partyMemberView.topContens.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
                partyMemberView.topContens.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectPartyMemberSlot(partyMemberView);
                });

                // The long-press handler is added at runtime; on an empty slot (null hotokeData)
                // it does nothing.
                var hotokeDetailPopup = partyMemberView.topContens.gameObject.AddComponent<UILongPress>();
                hotokeDetailPopup.OnLongPress = () =>
                {
                    if (partyMemberView.hotokeData != null)
                    {
                        var popupObj = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeDetailPopupPref"));
                        HeaderManager.SetFrontUI(popupObj);
                        HotokeDetailPopup popupCore = popupObj.GetComponent<HotokeDetailPopup>();
                        popupCore.SetHotokeData(partyMemberView.hotokeData);
                        popupCore.Initialize();
                        popupCore.ViewHotokeDetail(0);
                    }
                };

                partyMemberView.eyeImage.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectPartyMemberSlot(partyMemberView);
                });

                var hotokeDetailPopupEye = partyMemberView.eyeImage.gameObject.AddComponent<UILongPress>();
                hotokeDetailPopupEye.OnLongPress = () =>
                {
                    if (partyMemberView.hotokeData == null)
                    {
                        return;
                    }
                    var popupObj = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeDetailPopupPref"));
                    HeaderManager.SetFrontUI(popupObj);
                    HotokeDetailPopup popupCore = popupObj.GetComponent<HotokeDetailPopup>();
                    popupCore.SetHotokeData(partyMemberView.hotokeData);
                    popupCore.Initialize();
                    popupCore.ViewHotokeDetail(0);

                };

                partyMemberView.leaderSymbolButton.SetPlaySE(SeId.ID_00003_SELECT);
                partyMemberView.leaderSymbolButton.onClick.AddListener(() =>
                {
                    ChangeLeader(partyMemberView);
                });
                EquipSlotSetting(partyMemberView);
                SeatSlotSetting(partyMemberView);
            }

            partyView.displayChangeButton.onClick.AddListener(() => 
            {
                SwitchPartyMemberDisplayMode();
            });

            //タブの切り替え処理
            partyView.partyTab.OnTabSelect.Subscribe(idx =>
            {
                // Redraws the newly selected party with the current display mode.
                ChangeParty(partyView.GetCurrentSelectPartyNo());
            }).AddTo(this);

            partyView.removeAllEquipButton.onClick.AddListener(() =>
            {
                RemoveAllEquip();
            });
            partyView.removeAllSeatButton.onClick.AddListener(() =>
            {
                RemoveAllSeat();
            });

            partyView.partyDetailButton.onClick.AddListener(() => 
            {
                DisplayLeaderSkillDetail();
            });

            partyView.partyNameChangeButton.onClick.AddListener(() =>
            {
                ChangePartyNameView();
            });

            partyView.purifyButton.onClick.AddListener(() =>
            {
                ShowPurifyDialog();
            });

            //パーティスキルの詳細を「？」ボタンを押すと表示する
            partyView.detailLeaderSkillButton.OnClickAsObservable().Subscribe(_ =>
            {
                CreateSkillTypeInfoPopup();
            }).AddTo(this);

            //珠付けボタン
            partyView.autoEquiqButton.OnClickAsObservable().Subscribe(_ =>
            {
                CreateMultiEquipInfoPopup();
            }).AddTo(this);

            // Same button as the earlier listener; a press runs both handlers, and this one opens
            // the equip effect popup.
            partyView.partyDetailButton.OnClickAsObservable().Subscribe(_ =>
            {
                CreateEquipInfoPopup();
            }).AddTo(this);

            // Applies the starting status mode to slots that already hold data.
            ReflectionPartyMemberDisplayMode();
            // When the scene was entered with the Purif processing type, the purify dialog opens
            // at once through the button's listeners. The type is then reset to None, so this runs
            // once per flag set.
            if (BrasatiaSceneArgument.processingType == BrasatiaSceneArgument.ProcessingType.Purif)
            {
                //パーティ画面開いたらすぐ祝福画面見せたい(戻ったらもう一回出る)
                partyView.purifyButton.onClick.Invoke();
                BrasatiaSceneArgument.processingType = BrasatiaSceneArgument.ProcessingType.None;
            }
            
            //デフォルト音声
            SoundManager.Stop(SoundType.VOICE);
            // Plays the partner's common formation voice after stopping any voice still playing.
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id, VoiceId.ID_01301_FORMATION));
            // Registers on a static event; OnDisable clears it so a disabled screen is not called
            // back.
            OrganizeVoiceData.IsPlayVoice += PlayVoice;
            // Arms the static idle-voice timer seeded with a randomly picked hotoke id; OnDisable
            // disposes it.
            OrganizeVoiceData.PlayPutTimer(300, SingletonObject<GameData>.Instance.hotoke.Random().hotoke_id);
        }

        public void PlayVoice(int hotoke_id)
        {
            // Callback for OrganizeVoiceData.IsPlayVoice; it runs the loader as a coroutine on
            // this component.
            StartCoroutine(LoadAndPlayVoice(hotoke_id));
        }

        public IEnumerator LoadAndPlayVoice(int hotoke_id)
        {
            var assetBundleNames = new[]
            {
                AssetbundleID.CHARACTER_SOUNDS(hotoke_id)
            };
            // The character's sound bundle is downloaded before playing so the idle voice clip is
            // available, and the current voice is stopped so the two do not overlap.
            yield return AssetBundleManager.DownloadAssetBundles(assetBundleNames, false);
            SoundManager.Stop(SoundType.VOICE);
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(hotoke_id, VoiceId.ID_01201_FORMATION_IDLE));
        }

        void ChangeLeader(PartyMemberView partyMemberView)
        {
            //もし対象スロットがリーダーなら何もしない
            if (partyMemberView.IsLeaderFromSprite(partyMemberView.leaderSymbolButton.image.sprite))
            {
                return;
            }

            // Updates the model and redraws first, so the party read below already has the new
            // leader.
            ChangePartyLeader(partyMemberView);

            //初声

            var partyData = model.GetPartyData(partyView.GetCurrentSelectPartyNo());
            // leader_slot is 1-based, e.g. leader_slot 3 reads slot[2].
            var slot = partyData.data.slot[partyData.data.leader_slot - 1];
            // An empty leader slot plays no voice.
            if (slot.hotoke_id == 0)
            {
                return;
            }

            var orgVoice = new OrganizeVoiceData(slot.hotoke_id);
            var hotokeList = OrganizeVoiceData.GetWhereData(partyData.data.slot, slot.slot_id);
            var hotokeCount = hotokeList.Count;
            // Stops at the first candidate for which TargetsHotoke(1) holds. The check is repeated
            // after the loop because the loop can end with no match, and then the generic
            // set-leader voice plays.
            for (var i = 0; i < hotokeCount; i++)
            {
                orgVoice.SetTarget(hotokeList[i].hotoke_id);
                if (orgVoice.TargetsHotoke(1))
                {
                    break;
                }
            }

            if (orgVoice.TargetsHotoke(1))
            {
                StartCoroutine(orgVoice.PlayVoice(orgVoice.GetSoundID(1)));
            }
            //リーダー部隊変更
            else
            {
                StartCoroutine(orgVoice.PlayVoice(orgVoice.GetSoundID(VoiceId.ID_01501_FORMATION_SET_LEADER)));
            }
        }

        //編成画面　属性能力別の強化
        private void CreateEquipInfoPopup()
        {
            EquipEffectInfoPopup equipInfoPopup;
            // A new popup is created on every press and brought to the front; zero offsets stretch
            // it to fill its parent rect.
            equipInfoPopup = Instantiate(partyView.equipInfoPopupPref);
            HeaderManager.SetFrontUI(equipInfoPopup.gameObject);

            RectTransform rectTransform = equipInfoPopup.GetComponent<RectTransform>();
            rectTransform.offsetMin = Vector3.zero;
            rectTransform.offsetMax = Vector3.zero;

            // The model must be set before Initialize; the header values are then copied from
            // partyView so the popup mirrors the party on screen.
            equipInfoPopup.model = model;
            equipInfoPopup.Initialize();
            equipInfoPopup.partyName.text = partyView.partyName.text;
            equipInfoPopup.partySymbolImage.SetID(partyView.partyIcon.Id);
            equipInfoPopup.partySymbolImage.Load();
            equipInfoPopup.leaderSkillText.text = partyView.leaderSkillText.text;
            equipInfoPopup.leaderSkillTypeSymbolImage.typeID = partyView.leaderSkillTypeSymbol.typeID;
            equipInfoPopup.leaderSkillTypeSymbolImage.Load();
            equipInfoPopup.Show(partyView.GetCurrentSelectPartyNo());
        }

        //編成画面 スキル属性によって上昇するパーセント量
        private void CreateSkillTypeInfoPopup()
        {
            // The instance is stored on partyView, replacing any earlier reference on each press.
            partyView.skillTypeInfoPopup = Instantiate(partyView.skillTypeInfoPopupPref);
            HeaderManager.SetFrontUI(partyView.skillTypeInfoPopup.gameObject);

            RectTransform rectTransform = partyView.skillTypeInfoPopup.gameObject.GetComponent<RectTransform>();
            Vector2 vect = Vector2.zero;
            partyView.skillTypeInfoPopup.gameObject.GetComponent<RectTransform>().offsetMax = vect;
            rectTransform.offsetMin = vect;

            partyView.skillTypeInfoPopup.Initialize();
        }


        //編成画面 珠付けボタンを押しすとUI出現させる
        private void CreateMultiEquipInfoPopup()
        {
            // Switches the slots to socket display before the popup opens, so sockets are what
            // show behind it.
            memberDisplayMode = DisplayMode.socket;
            ReflectionPartyMemberDisplayMode();
            MultiEquipPopup multiEquipPopup;
            multiEquipPopup = Instantiate(partyView.multiEquipPopupPref);
            HeaderManager.SetFrontUI(multiEquipPopup.gameObject);

            RectTransform rectTransform = multiEquipPopup.GetComponent<RectTransform>();
            rectTransform.offsetMin = Vector3.zero;
            rectTransform.offsetMax = Vector3.zero;

            multiEquipPopup.targetPartyNo = partyView.GetCurrentSelectPartyNo();
            multiEquipPopup.model = model;
            multiEquipPopup.Initialize();
            // After the popup reports a result, the current party is redrawn; the subscription
            // ends with the popup object.
            multiEquipPopup.OnResult.Subscribe(_ =>
            {
                ChangeParty(partyView.GetCurrentSelectPartyNo());
            }).AddTo(multiEquipPopup.gameObject);
        }

        //編成画面から祝福に飛ぶときの処理
        public void ShowPurifyDialog(bool fromQuest = false)
        {
            // Created under this object's parent rather than inside this screen.
            var purifyDialog = Instantiate(partyView.purifyDialogControllerPrefab, transform.parent);
            var latestSallyPartyIndex = PlayerPrefs.GetInt(LATEST_SALLY_PARTY_INDEX, 0);
            if (fromQuest)
            {
                // From a quest, a stored index of 0 uses the current tab; otherwise the stored
                // index plus 1 is the party number, e.g. a stored 2 shows party 3.
                purifyDialog.Show(latestSallyPartyIndex == 0 ? partyView.GetCurrentSelectPartyNo() : latestSallyPartyIndex + 1,model);
            }
            else
            {
                purifyDialog.Show(partyView.GetCurrentSelectPartyNo(), model);
            }
            // After purifying, the model's hotoke data is refreshed from GameData and the party is
            // redrawn.
            purifyDialog.PurifyAction = new UnityEngine.Events.UnityAction(() =>
            {
                model.SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                UpdatePartyMember();
            });
            HeaderManager.SetFrontUI(purifyDialog.transform);
            //ここから下は説明チュートリアル
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.PURIFY))
            {
                var popupObj = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "PurifyTutorialPopup");
                var popup = Instantiate(popupObj).GetComponent<TutorialPopup>();
                popup.Initialize();
                HeaderManager.SetFrontUI(popup.gameObject);
                popup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                popup.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            }
        }

        //編成画面　名前変更　親階層生成してるのもここ
        private void ChangePartyNameView()
        {
            partyNameChangePopup = Instantiate(partyView.partyNameChangePopupPref, partyView.partyNameChangePopupHolder.transform);
            partyNameChangePopup.model = model;
            // Passes the party number, its current icon and the list of all icon ids the model
            // offers.
            partyNameChangePopup.SetSymbolIds(partyView.GetCurrentSelectPartyNo(), model.GetPartyData(partyView.GetCurrentSelectPartyNo()).data.icon, model.PartyData.icon_ids);
            partyNameChangePopup.Initialize();
            partyNameChangePopup.GetComponent<Canvas>().sortingOrder = 98;
            // Only the CLOSE result redraws the party, so a new name or icon shows after the popup
            // closes.
            partyNameChangePopup.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ =>
            {
                ChangeParty(partyView.GetCurrentSelectPartyNo());
            }).AddTo(partyNameChangePopup.gameObject);
        }

        private void DisplayLeaderSkillDetail()
        {

        }

        //パーティの包囲を解除ボタン
        void RemoveAllSeat()
        {
            //1人でも配置されているスロットがあったら実行する
            if (!model.GetPartyData(partyView.GetCurrentSelectPartyNo()).data.slot.All(each => each.hotoke_id == 0))
            {
                model.RemoveAllSeat(partyView.GetCurrentSelectPartyNo(), () =>
                {
                    ChangeParty(partyView.GetCurrentSelectPartyNo());

                });
            }
        }

        //一括外し
        void RemoveAllEquip()
        {
            // Same empty-party guard as RemoveAllSeat; the redraw waits for the model's callback.
            if (!model.GetPartyData(partyView.GetCurrentSelectPartyNo()).data.slot.All(each => each.hotoke_id == 0))
            {
                model.RemoveAllEquip(partyView.GetCurrentSelectPartyNo(), () =>
                {
                    ChangeParty(partyView.GetCurrentSelectPartyNo());
                });
            }
        }

        void SeatSlotSetting(PartyMemberView partyMemberView)
        {
            partyMemberView.seatSlotHolderObj.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
            // The subscription lives as long as this game object, and the slot's current
            // hotokeData is read at click time, not at setup.
            partyMemberView.seatSlotHolderObj.GetComponent<Button>()
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    ShowSeatReplaceMenu(partyMemberView.hotokeData);
                })
                .AddTo(this.gameObject);
        }

        void ShowSeatReplaceMenu(HotokeData hotokeData)
        {
            // The list opens under this object's parent, set up with all seats, all hotoke and the
            // target hotoke id, and calls back through OnCloseView.
            seatListViewController = Instantiate(partyView.seatListPrefab, transform.parent.transform);
            seatListViewController.model = model;
            seatListViewController.SetUp(model.GetAllSeatList(), model.GetAllHotokeList(), hotokeData.HotokeID);
            seatListViewController.OnCloseView.Subscribe(result =>
            {
                CloseSeatListView(result);
            }).AddTo(seatListViewController);
        }

        void CloseSeatListView(bool result)
        {
            // A true result writes the list's edited hotoke back into the model; the redraw and
            // the destroy happen on both results.
            if (result)
            {
                model.OverWriteHotokeData(seatListViewController.targetHotoke);
            }
            ChangeParty(partyView.GetCurrentSelectPartyNo());
            Destroy(seatListViewController.gameObject);
        }

        void EquipSlotSetting(PartyMemberView partyMemberView)
        {
            partyMemberView.equipSlotHolder.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
            partyMemberView.equipSlotHolder.GetComponent<Button>()
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    ShowEquipReplaceMenu(partyMemberView.hotokeData);
                })
                .AddTo(this.gameObject);
        }

        /// <summary>
        /// チュートリアル用
        /// </summary>
        public void TutorialShowEquipReplaceMenu(HotokeData hotokeData)
        {
            ShowEquipReplaceMenu(hotokeData);
        }

        /// <summary>
        /// チュートリアル用
        /// </summary>
        public void TutorialShowSeatReplaceMenu(HotokeData hotokeData)
        {
            ShowSeatReplaceMenu(hotokeData);
        }

        /// <summary>
        /// チュートリアルで利用
        /// </summary>
        public void TutorialUpdateSeatSlotIcon(List<SeatData> seatList, HotokeData hotoke)
        {
            seatListViewController.TutorialUpdateSeatIcon(seatList, hotoke);
        }

        /// <summary>
        /// もし切り替え画面を出した瞬間に選択肢として目的の珠を選んだときに次に進めなくなるので、一旦選んで切り替え実行を行っておく処理
        /// </summary>
        public void TutorialChangeEquipDecision()
        {
            equipListViewController.TutorialEquipDecision();
        }

        /// <summary>
        /// もし切り替え画面を出した瞬間に選択肢として目的の珠を選んだときに次に進めなくなるので、一旦選んで切り替え実行を行っておく処理
        /// </summary>
        public void TutorialChangeSeatDecision()
        {
            seatListViewController.TutorialSeatDecision();
        }

        /// <summary>
        /// Tutorial用
        /// </summary>
        /// <param name="hotoke"></param>
        /// <param name="equipList"></param>
        public void TutorialUpdateEquipSlotIcon(HotokeData hotoke, List<EquipData> equipList)
        {
            equipListViewController.TutorialUpdateEquipSlotIcon(hotoke, equipList);
        }

        void ShowEquipReplaceMenu(HotokeData hotoke)
        {
            // The equip list also receives partyView, in addition to the model and the full equip
            // and hotoke lists.
            equipListViewController = Instantiate(partyView.equipListPrefab, transform.parent.transform);
            equipListViewController.model = model;
            equipListViewController.partyView = partyView;
            equipListViewController.SetUp(model.GetAllEquipList(), model.GetAllHotokeList(), hotoke.HotokeID);
            equipListViewController.OnCloseView.Subscribe(result =>
            {
                CloseEquipListView(result);
            }).AddTo(equipListViewController);
        }
        void CloseEquipListView(bool result)
        {
            // On a true result the list's hotokeData is written back to the model; the party is
            // then redrawn and the list destroyed in either case.
            if (result)
            {
                model.OverWriteHotokeData(equipListViewController.hotokeData);
            }
            ChangeParty(partyView.GetCurrentSelectPartyNo());
            Destroy(equipListViewController.gameObject);
        }

        void ChangePartyLeader(PartyMemberView partyMemberView)
        {
            // Tab index is 0-based and party numbers 1-based, e.g. tab 0 is party 1.
            var partyNo = partyView.partyTab.CurrentSelectIndex + 1;
            model.ChangePartyLeader(partyNo, partyMemberView.slotID);
            ChangeParty(partyNo);
        }

        /// <summary>
        /// チュートリアルで利用。
        /// </summary>
        public void TutorialSwitchPartyMemberDisplayMode()
        {
            SwitchPartyMemberDisplayMode();
        }

        void SwitchPartyMemberDisplayMode()
        {
            // Flips between the two modes and repaints the slots at once.
            memberDisplayMode = memberDisplayMode == DisplayMode.socket ? DisplayMode.status : DisplayMode.socket;
            ReflectionPartyMemberDisplayMode();
        }

        void ReflectionPartyMemberDisplayMode()
        {
            var howMany_Members = partyView.partyMemberViewBuffer.Length;
            for (int i = 0; i < howMany_Members; i++)
            {
                PartyMemberView Group_in_Party = partyView.partyMemberViewBuffer[i];
                // Slots with null hotokeData are skipped and keep their unset display.
                if (Group_in_Party.hotokeData != null)
                {
                    if (memberDisplayMode == DisplayMode.status)
                    {
                        Group_in_Party.DisplayStatus();
                        memberDisplayMode = DisplayMode.status;
                    }
                    else
                    {
                        Group_in_Party.DisplaySocket();
                        memberDisplayMode = DisplayMode.socket;
                    }
                }
            }
        }

        public void UpdatePartyMember()
        {
            ChangeParty(partyView.GetCurrentSelectPartyNo());
        }

        void ChangeParty(int partyNo)
        {
            // Reads everything from the model, so this is the way to show any change the model has
            // taken.
            PartyData target = model.GetPartyData(partyNo);

            partyView.partyName.text = target.data.name;


            // Looks up the leader by its 1-based slot id rather than by array index.
            PartyData.PartySlotData leaderHotoke = target.GetSlotData(target.data.leader_slot);
            if (leaderHotoke.data.hotoke_id != 0)
            {
                var hotoke = model.GetHotokeData(leaderHotoke.data.hotoke_id);
                // The leader skill is the master LeaderSkill row matching the leader's type and
                // rarity; its description comes from the Skill table row with that skill_id.
                int leaderSkillID = MasterDataManager.Data.LeaderSkill.Find(each => each.hotoke_type == hotoke.Type && each.rarity == hotoke.Rarity).skill_id;
                partyView.leaderSkillTypeSymbol.gameObject.SetActive(true);
                partyView.leaderSkillTypeSymbol.typeID = hotoke.Type;
                partyView.leaderSkillTypeSymbol.Load();
                partyView.leaderSkillText.text = MasterDataManager.Data.Skill.Find(each => each.skill_id == leaderSkillID).description;
            }
            else
            {
                // With no leader, a placeholder text is shown and the type symbol is cleared and
                // hidden.
                partyView.leaderSkillText.text = "---";
                partyView.leaderSkillTypeSymbol.Clear();
                partyView.leaderSkillTypeSymbol.gameObject.SetActive(false);
            }

            partyView.partyIcon.SetID(target.data.icon);
            partyView.partyIcon.Load();

            var memberLength = partyView.partyMemberViewBuffer.Length;
            for (int i = 0; i < memberLength; i++)
            {
                PartyMemberView partyMemberView = partyView.partyMemberViewBuffer[i];

                // Each view looks up its data by its own slotID, not by its position in the
                // buffer.
                PartyData.PartySlotData slotData = target.GetSlotData(partyMemberView.slotID);

                if (slotData.data.hotoke_id == 0)
                {
                    partyMemberView.DisplayUnset();
                }
                else
                {
                    HotokeData hotokeData = model.GetHotokeData(slotData.data.hotoke_id);
                    // The full equip and seat lists let the view resolve the items this hotoke
                    // uses before the mode-specific display is chosen.
                    partyMemberView.SetHotokeData(hotokeData, model.GetAllEquipList(), model.GetAllSeatList());

                    if (memberDisplayMode == DisplayMode.status)
                    {
                        partyMemberView.DisplayStatus();
                    }
                    else
                    {
                        partyMemberView.DisplaySocket();
                    }
                }
                // The leader flag is set on every slot, empty ones included, so a moved leader
                // clears the old mark.
                partyMemberView.SetLeaderSlot(target.data.leader_slot == partyMemberView.slotID);
            }
        }

        /// <summary>
        /// チュートリアルで利用
        /// </summary>
        public void TutorialSelectPartyMemberSlot(PartyMemberView partyMemberView)
        {
            SelectPartyMemberSlot(partyMemberView);
        }

        void SelectPartyMemberSlot(PartyMemberView partyMemberView)
        {
            selectSlot = partyMemberView;

            // Hides the member area and the screen's return button while the hotoke list is open;
            // the list's own return button closes it through CloseHotokeList.
            partyView.rootPartyMemgerView.SetActive(false);
            partyView.changePartyHotokeList = Instantiate(partyView.changePartyHotokeListPref, partyView.changeHotokeListHolder.transform);
            partyView.changePartyHotokeList.model = model;
            partyView.changePartyHotokeList.Initialize();
            partyView.returnButton.gameObject.SetActive(false); //戻るボタンはないです

            partyView.changePartyHotokeList.hotokeListView.returnButton.OnClickAsObservable().Subscribe(_ =>
            {
                CloseHotokeList();
            }).AddTo(partyView.changePartyHotokeList.gameObject);

            partyView.changePartyHotokeList.OnSelectResult.Subscribe(result =>
            {
                SelectChange(result);
            }).AddTo(partyView.changePartyHotokeList.gameObject);

            // The list receives all hotoke, the current party and the slot's current hotoke, which
            // is null for an empty slot.
            partyView.changePartyHotokeList.Show(model.GetAllHotokeList(), model.GetPartyData(partyView.GetCurrentSelectPartyNo()), partyMemberView.hotokeData);
            onSelectPartyMember.OnNext(partyMemberView);
        }

        /// <summary>
        /// Tutorialで利用
        /// </summary>
        /// <param name="result"></param>
        /// <param name="select">一時保存用ホトケデータ</param>
        public void TutorialSelectChange(int result, HotokeData select)
        {
            // The tutorial places its chosen hotoke in the list before running the normal
            // selection path.
            partyView.changePartyHotokeList.SelectHotoke = select;
            SelectChange(result);
        }

        void SelectChange(int result)
        {
            // ArrangeChange sends the selected hotoke id for the slot and Separate sends 0 to
            // empty it. Input stays blocked until the model's callback runs; Back only closes the
            // list.
            if (result == (int)ChangePartyHotokeList.Result.ArrangeChange)
            {
                SceneSystemManager.SetInputBlocking(true);
                model.SendProtocolPartyOrganize(partyView.GetCurrentSelectPartyNo(), selectSlot.slotID, partyView.changePartyHotokeList.SelectHotoke.data.hotoke_id, () =>
                {
                    ResponseProtocolPartyOrganize();
                });
            }
            if (result == (int)ChangePartyHotokeList.Result.Separate)
            {
                SceneSystemManager.SetInputBlocking(true);
                model.SendProtocolPartyOrganize(partyView.GetCurrentSelectPartyNo(), selectSlot.slotID, 0, () =>
                {
                    SceneSystemManager.SetInputBlocking(false);
                    CloseHotokeList();
                });
            }
            if (result == (int)ChangePartyHotokeList.Result.Back)
            {
                CloseHotokeList();
            }
        }

        public void ResponseProtocolPartyOrganize()
        {
            // Input is unblocked and the list closed before the voice is chosen; Unity destroys
            // objects at the end of the frame, so SelectHotoke is still read from the list here.
            SceneSystemManager.SetInputBlocking(false);
            CloseHotokeList();

            var hotokeId = partyView.changePartyHotokeList.SelectHotoke.data.hotoke_id;
            PartyData party = model.GetPartyData(partyView.GetCurrentSelectPartyNo());
            var leaderSlot = party.data.leader_slot;
            UserParty partyData = party.data;
            OrganizeVoiceData orgVoice = new OrganizeVoiceData(hotokeId);
            orgVoice.SetIsLeader(partyData.slot, leaderSlot);
            // Voice candidates are the party's other slots, excluding the newly placed hotoke.
            var hotokeList = partyData.slot.Where(slot => slot.hotoke_id != hotokeId).ToList();
            var hotokeCount = hotokeList.Count;
            // The first candidate for which TargetsHotoke holds decides the organize voice; with
            // no match, a leader or member set voice is chosen by whether the new hotoke is
            // leader.
            for (var i = 0; i < hotokeCount; i++)
            {
                orgVoice.SetTarget(hotokeList[i].hotoke_id);
                orgVoice.SetIsLeaderTarget(hotokeList[i], leaderSlot);
                if (orgVoice.TargetsHotoke())
                {
                    break;
                }
            }

            if (orgVoice.TargetsHotoke())
            {
                StartCoroutine(orgVoice.PlayVoice(orgVoice.GetSoundID((int)orgVoice.GetOrgnizeType())));
            }
            else
            {
                StartCoroutine(orgVoice.PlayVoice(orgVoice.GetSoundID(orgVoice.GetLeaderChackVoiceId(VoiceId.ID_01501_FORMATION_SET_LEADER, VoiceId.ID_01601_FORMATION_SET_MEMBER))));
            }
        }

        public void CloseHotokeList()
        {
            // Removes the list, restores the member area, redraws the party and brings back the
            // return button that SelectPartyMemberSlot hid.
            Destroy(partyView.changePartyHotokeList.gameObject);
            partyView.rootPartyMemgerView.SetActive(true);
            UpdatePartyMember();
            partyView.returnButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// OnDisable
        /// </summary>
        private void OnDisable()
        {
            // Marks the static voice state as operated, disposes the idle timer and drops the
            // handler so PlayVoice is no longer called on this screen.
            OrganizeVoiceData.operated = true;
            OrganizeVoiceData.playTimer.Dispose();
            OrganizeVoiceData.IsPlayVoice = null;
        }
    }
}
