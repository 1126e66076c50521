/*
 * Drives the quest screen. It builds a QuestModel, hands it to the view and its lists, subscribes
 * to tab, banner, list and area events, and then decides which list to open first. Every tab
 * switch goes through AreaViewChange, which first waits in QuestListUpdate for that type's data (a
 * server reply for Chara and Event) and then toggles which panels are active. The QuestSallyData
 * singleton carries state across scenes: its isRetry and isQuestReturn flags choose between
 * reopening the played quest's detail, selecting the next quest, or showing the main tab, and each
 * flag is cleared after use.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Formation;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Quest.Hotoke;

using Brasatia.Quest.Event;
using Brasatia.Tutorial;

using UnityEngine.Events;

namespace Brasatia.Quest
{
    /// <summary>
    /// クエスト画面を制御します
    /// </summary>
    public class QuestController
        : ControllerBase
    {
        /// <summary>
        /// Used only while the SALLY tutorial step is not yet cleared; otherwise it is just hidden.
        /// </summary>
        public TutorialThardSallyController _tutorialController;
        /// <summary>
        /// Two states of the main tab, switched by ViewChange: the area list or the quest list of
        /// one area.
        /// </summary>
        private enum View
        {
            area, // クエストエリア画面
            quest // クエスト一覧画面
        }

        public QuestView questView;

        /// <summary>
        /// Created in Initialize and shared with the view, its lists, and every detail controller.
        /// </summary>
        private QuestModel model;

        /// <summary>
        /// 現在選択しているエリアID
        /// </summary>
        private int currentAreaID;
        /// <summary>
        /// 現在選択しているクエストID
        /// </summary>
        private int currentQuestID;

        /// <summary>
        /// メインクエストビュー
        /// </summary>
        private const int MAIN_AREA_VIEW = 0;

        /// <summary>
        /// 日単位エリアビュー
        /// </summary>
        private const int DAILY_AREA_VIEW = 1;

        /// <summary>
        /// 仏クエストビュー
        /// </summary>
        private const int CHARQUEST_VIEW = 2;

        /// <summary>
        /// イベントクエストビュー
        /// </summary>
        private const int EVENT_VIEW = 3;
        
        /// <summary>
        /// AssetBundleをロードしたいリソース
        /// </summary>
        /// <returns></returns>
        protected override string[] GetRequiredAssetBundles()
        {
            // These bundles are always required. Event, focus-character and held-character bundles
            // are added below depending on the current state.
            List<string> assetBundles = new List<string>
            {
                AssetbundleID.QUEST,
                AssetbundleID.FORMATION,
                AssetbundleID.COMMON,
                AssetbundleID.COMMON_PREFAB,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.EQUIPICON,
                AssetbundleID.SEATICON,
                AssetbundleID.BGM_QUEST,
                AssetbundleID.FORMATION_EQUIPSLOT,
            };

            // The event bundle is requested only while an event is running, and its ID depends on
            // the event type.
            if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.NO_EVENT)
            {
                assetBundles.Add(AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType));
            }

            // A focus ID of 0 means no character quest is running, so its garden and common
            // bundles are skipped.
            if (HotokeFocusMaster.GetCurrentHotokeID != 0)
            {
                assetBundles.Add(AssetbundleID.CHARACTER_GARDEN(HotokeFocusMaster.GetCurrentHotokeID));
                assetBundles.Add(AssetbundleID.CHARACTER_COMMON(HotokeFocusMaster.GetCurrentHotokeID));
            }

            // Appends the common bundle of every character the player holds. Duplicates are not
            // removed, so the focus character's common bundle can appear twice.
            return assetBundles.Concat(GameData.Instance.hotoke.Select(each => AssetbundleID.CHARACTER_COMMON(each.hotoke_id))).ToArray();
        }

        /// <summary>
        /// アタッチ済みのViewと自Controllerを結びつける
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator Initialize()
        {
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00003_QUEST), 0, 1);

            // モデルのデータ初期化
            model = new QuestModel();
            // The model must finish initializing first, because its latest progress and
            // DailyOpenArea are read further down.
            yield return model.Initialize();



            // Viewに必要なModelぶっ込むの巻

            questView.model = model;

            // All three lists share the same model instance as the view.
            questView.areaNodeListView.model = model;
            questView.dailyQuestList.model = model;
            questView.mainQuestList.model = model;
            



            // View initialization is awaited before any of its tabs, lists or buttons are
            // subscribed to.
            yield return questView.DoInitialize();

            // タブ切り替えイベント
            questView.questTypeSelectTab.OnTabSelect.Subscribe(
                idx =>
                {
                    // The tab index is cast straight to QuestType, so the tab order has to match
                    // the enum values.
                    this.StartCoroutine(this.AreaViewChange((QuestType)idx));

                    // イベントバナーを更新する
                    if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.NO_EVENT)
                    {
                        // Each tab change reloads the event atlas and resets the banner sprite to
                        // "event_btn".
                        var atlass = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(
                            AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType),
                            $"QuestEventType{EventMaster.GetCurrentEventType}");
                        questView.eventBanner.GetComponent<Image>().sprite = atlass.GetSprite("event_btn");
                    }
                })
                .AddTo(this);


            // The banner sprite, banner click and event return button are wired only while an
            // event is running; otherwise the banner is left untouched.
            if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.NO_EVENT)
            {

                // イベントバナー
                var atlas = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(
                AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType), $"QuestEventType{EventMaster.GetCurrentEventType}");
                questView.eventBanner.GetComponent<Image>().sprite = atlas.GetSprite("event_btn");

                questView.eventBanner.OnClickAsObservable().Subscribe(_ =>
                {
                    // Clicking the banner opens the Event type through the same path as a tab
                    // change.
                    this.StartCoroutine(AreaViewChange(QuestType.Event));
                }).AddTo(this);

                // イベントクエスト
                questView.eventTopView.returnButton.OnClickAsObservable().Subscribe(_ =>
                {
                    // タブ表示
                    questView.questTypeSelectTab.gameObject.SetActive(true);
                    // Returning from the event view shows the type tab again and goes back to the
                    // Main type.
                    this.StartCoroutine(AreaViewChange(QuestType.Main));
                    questView.eventBanner.GetComponent<Image>().sprite = atlas.GetSprite("event_btn");
                }).AddTo(this);
            }



            /** 進行クエストまたはエリアの算出 **/
            // 現在のエリアセット
            currentAreaID = this.model.latest.area_id == 0 ? 1 : this.model.latest.area_id;
            // A zero area or quest ID in the latest progress is treated as 1, so a player with no
            // progress starts at area 1, quest 1.
            var latestQuestID = this.model.latest.quest_id == 0 ? 1 : this.model.latest.quest_id;

            // 現在エリアが日単位日単位開放なら、日単位開放エリアを指定する
            var tempArea = MasterDataManager.Data.QuestArea.Find(each => each.area_id == currentAreaID);
            // If the latest area opens on set days (open_day not 0) and is not the area open
            // today, the today-open area is used instead and the quest restarts at 1. For example,
            // latest area 12 with open_day 3 and DailyOpenArea 14 gives currentAreaID 14.
            if (tempArea.open_day != 0 && currentAreaID != model.DailyOpenArea.AreaID)
            {
                currentAreaID = model.DailyOpenArea.AreaID;
                latestQuestID = 1;
            }
            /** クエストセレクトイベントをまとめて登録 **/

            // ステージ選択時のイベント処理追加
            model.OnReceiveSallyRequest
                .Subscribe(questSallyData =>
                {
                    // Any sally request from the model switches to the Battle scene; the payload
                    // is not read here.
                    CalbeTia.Manager.SceneSystemManager.ChangeScene("Battle");
                })
                .AddTo(this);

            // エリア選択
            /// クエストリスト
            questView.mainQuestList.model = model;
            // Main and daily list selections open different detail views, and each records its own
            // QuestType for a later retry.
            questView.mainQuestList.OnQuestSelect
                .Subscribe(questData =>
                {
                    ShowMainQuestDetailView(questData);
                })
                .AddTo(this);

            questView.dailyQuestList.OnQuestSelect
                .Subscribe(questData =>
                {
                    ShowDaylyQuestDetailView(questData);
                })
                .AddTo(this);

            /// クエストリスト
            questView.areaNodeListView.OnAreaSelect
                .Subscribe(areaID =>
                {
                    // Selecting an area opens its quest list with quest ID 0 and the default grade
                    // 1.
                    this.MainAreaSelect(areaID, 0);
                })
                .AddTo(this);




            // Waits one frame before the return button is registered and the main quest list is
            // hidden.
            yield return null;
            // クエスト一覧に戻る手動登録
            questView.mainQuestList.returnButton.SetPlaySE(SeId.ID_00002_CANCEL);
            questView.mainQuestList.returnButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    ViewChange(View.area);
                })
                .AddTo(this);

            // The main quest list starts hidden, so the main tab first shows the area list.
            questView.mainQuestList.gameObject.SetActive(false);

            var backScene = SingletonObject<EventQuestContinueData>.Instance.backTarget;
            // The back target is read before Release is called on the continue data.
            SingletonObject<EventQuestContinueData>.Instance.Release();

            // 仏クエ出ているかなど
            if (HotokeFocusMaster.GetCurrentHotokeID == 0)
            {
                // Without a focus character the Chara tab is hidden.
                questView.questTypeSelectTab.tabs[(int)QuestType.Chara].tab.gameObject.SetActive(false);
            }


            // Retry takes precedence over returning from a quest. Each flag is cleared only after
            // its coroutine finishes, so QuestListUpdate still sees isRetry as true while the
            // retry runs.
            if (SingletonObject<QuestSallyData>.Instance.isRetry)
            {
                yield return this.StartCoroutine(this.QuestRetry());
                SingletonObject<QuestSallyData>.Instance.isRetry = false;
            }
            else if (SingletonObject<QuestSallyData>.Instance.isQuestReturn)
            {
                yield return this.StartCoroutine(this.NextQuestSelect());
                SingletonObject<QuestSallyData>.Instance.isQuestReturn = false;
            }
            else
            {
                // Default entry: select the first tab and show the Main type.
                questView.questTypeSelectTab.TabSelect(0);
                this.StartCoroutine(this.AreaViewChange(QuestType.Main));
            }

            //チュートリアル
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
            {
                // The tutorial is initialized and shown only while the SALLY step is not cleared.
                yield return _tutorialController.Initialize();
                _tutorialController.visible = true;
            }
            else
            {
                _tutorialController.visible = false;
            }
        }

        /// <summary>
        /// Waits for the type's data, then sets the tab state and shows only the panel that matches
        /// the type. If the Chara type is chosen with no focus character, it shows a dialog that
        /// sends the player back to Main.
        /// </summary>
        private IEnumerator AreaViewChange(QuestType questType)
        {


            // The list data must arrive before the panels change, so a slow server reply delays
            // the whole switch.
            yield return this.StartCoroutine(this.QuestListUpdate(questType));

            // タブ選択
            if (questType == QuestType.Event)
            {
                // For events other than pollution the tab bar is hidden, and the event return
                // button shows it again.
                if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.HOTOKE_EVENT_TYPE_POLLUTION)
                {
                    // タブを一時的に消す(戻れるようにはします)
                    questView.questTypeSelectTab.gameObject.SetActive(false);
                }

                // In the event view no tab stays highlighted.
                questView.questTypeSelectTab.AllTabInactive();
            }
            else
            {
                questView.questTypeSelectTab.TabSelect(((int)questType));
            }

            // The main quest list is hidden on every switch, so the Main type always comes back to
            // the area list.
            questView.mainQuestList.gameObject.SetActive(false);

            // Exactly one of these three panels is active for Main, Daily or Chara; for Event all
            // three are hidden.
            questView.areaNodeListView.gameObject.SetActive(questType == QuestType.Main);
            questView.dailyQuestList.gameObject.SetActive(questType == QuestType.Daily);
            questView.hotokeQuestTopViewHolder.SetActive(questType == QuestType.Chara);


            if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.NO_EVENT)
            {
                // The event view is touched only while an event is running.
                questView.eventTopView.gameObject.SetActive(questType == QuestType.Event);

            }

            // 仏クエなのに、おらんかったらｗ
            if (questType == QuestType.Chara && HotokeFocusMaster.GetCurrentHotokeID == 0)
            {
                // The dialog callback switches back to Main and hides the Chara tab, so the same
                // choice cannot be made again.
                CalbeTia.CommonDialog.ShowConfirmDialog("仏クエストは開催されていません", () =>
                    {
                        this.StartCoroutine(this.AreaViewChange(QuestType.Main));
                        questView.questTypeSelectTab.tabs[(int)QuestType.Chara].tab.gameObject.SetActive(false);
                    }
                    );
            }

        }

        /// <summary>
        /// Waits until the data for the type has arrived; Main, Daily and Chara with none held finish at
        /// once, Chara and Event wait for a server reply.
        /// </summary>
        private IEnumerator QuestListUpdate(QuestType questType)
        {
            // Set inside the branches or the server callbacks; the wait at the end polls it every
            // frame.
            var UpdateEnd = false;

            // メインストーリー
            if (questType == QuestType.Main)
            {
                // なんもしない
                UpdateEnd = true;
            }

            // 日単位
            if (questType == QuestType.Daily)
            {
                // The daily list selects the quest ID of the stored sally quest if there is one,
                // otherwise quest 1, always at grade 1.
                questView.dailyQuestList.SetArea(model.DailyOpenArea, (SingletonObject<QuestSallyData>.Instance.questData != null) ? SingletonObject<QuestSallyData>.Instance.questData.QuestID() : 1, 1);
                UpdateEnd = true;
            }

            // 仏 (none held: nothing to wait for; AreaViewChange says so)
            if (questType == QuestType.Chara && HotokeFocusMaster.GetCurrentHotokeID == 0)
            {
                UpdateEnd = true;
            }
            else if (questType == QuestType.Chara)
            {

                // On a retry the reply is also used to open the detail of the character's current
                // quest, so QuestRetry does nothing further for Chara.
                if (SingletonObject<QuestSallyData>.Instance.isRetry == false)
                {
                    model.SendProtocolHotoke((hotokeData) =>
                    {
                        questView.hqController.model = model;
                        questView.hqController.parentTransform = transform;
                        questView.hqController.Show(hotokeData);
                        UpdateEnd = true;
                    });

                }
                else
                {
                    model.SendProtocolHotoke((hotokeData) =>
                    {
                        questView.hqController.model = model;
                        questView.hqController.parentTransform = transform;
                        questView.hqController.Show(hotokeData);
                        // The master entry is the one matching both the character ID and the quest
                        // ID from the reply.
                        questView.hqController.ShowQuestDetailView(new CharacterQuestData(MasterDataManager.Data.HotokeQuest.Find(each => (each.hotoke_id == hotokeData.HotokeID) && (each.quest_id == hotokeData.HotokeQuest.QuestID)), 1));
                        UpdateEnd = true;
                    });
                }

            }

            // イベント
            if (questType == QuestType.Event)
            {
                // The event view is filled from the reply before the flag is set.
                model.SendProtocolEvent(evenData =>
                {
                    questView.eventTopView.Show(evenData); UpdateEnd = true;
                });
            }

            // The coroutine ends only once a branch or callback has set the flag, so it waits for
            // as long as the server reply takes.
            yield return new WaitUntil(() => UpdateEnd);
        }

        /// <summary>
        /// Swaps between the area list and one area's quest list on the main tab.
        /// </summary>
        private void ViewChange(View view)
            {
                if (view == View.area)
                {
                    this.questView.areaNodeListView.gameObject.SetActive(true);
                    this.questView.mainQuestList.gameObject.SetActive(false);
                }
                else if (view == View.quest)
                {
                    this.questView.areaNodeListView.gameObject.SetActive(false);
                    this.questView.mainQuestList.gameObject.SetActive(true);
                }
            }

        /// <summary>
        ///クエストの詳細を表示します 
        /// </summary>
        /// <param name="questData">対象のクエストデータ</param>
        private void ShowMainQuestDetailView(AbstractQuestData questData)
        {
            // The type is recorded so that a retry reopens the matching tab and detail.
            SingletonObject<QuestSallyData>.Instance.questType = QuestType.Main;
            // A new detail controller is created under this controller each time, and the view
            // keeps only the latest one.
            questView.questDetailController = Instantiate(questView.questDetailControllerPref, this.transform);

            // 1章のときボタンアクション
            questView.questDetailController.model = this.model;
            questView.questDetailController.SetUp(questData, false);

            //チュートリアル
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
            {
                // During the SALLY tutorial the sally button also notifies the tutorial
                // controller.
                questView.questDetailController.sallyButton.onClick.AddListener(_tutorialController.OnClickConfrim);
            }
        }

        /// <summary>
        ///クエストの詳細を表示します 
        /// </summary>
        /// <param name="questData">対象のクエストデータ</param>
        private void ShowDaylyQuestDetailView(AbstractQuestData questData)
        {
            // Same as the main detail, but it records the Daily type.
            SingletonObject<QuestSallyData>.Instance.questType = QuestType.Daily;
            questView.questDetailController = Instantiate(questView.questDetailControllerPref, this.transform);

            // 1章のときボタンアクション
            questView.questDetailController.model = this.model;
            questView.questDetailController.SetUp(questData, false);

            //チュートリアル
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
            {
                questView.questDetailController.sallyButton.onClick.AddListener(_tutorialController.OnClickConfrim);
            }
        }

        /// <summary>
        ///クエストの詳細を表示します 
        /// </summary>
        private void ShowEventQuestDetailView()
        {
            // The event detail is created under the event view's holder and filled from the stored
            // event quest data, not from a parameter.
            questView.eventTopView.questDetailController = Instantiate(questView.eventTopView.questDetailPref, questView.eventTopView.questDetailHolder.transform);

            // 1章のときボタンアクション
            questView.eventTopView.questDetailController.model = this.model;
            questView.eventTopView.questDetailController.Initialize();
            questView.eventTopView.questDetailController.SetUp(SingletonObject<QuestSallyData>.Instance.eventQuestData, false);

            // The tab bar is hidden while the detail is open. Only for a pollution event does the
            // detail's return action show it again.
            questView.questTypeSelectTab.gameObject.SetActive(false);

            if (EventMaster.GetCurrentEventType == HOTOKE_EVENT_TYPE.HOTOKE_EVENT_TYPE_POLLUTION)
            {
                questView.eventTopView.questDetailController.ReturnAction =
                    () =>
                    {
                        questView.questTypeSelectTab.gameObject.SetActive(true);
                    };
            }
        }

        /// <summary>
        /// エリア選択を実装します
        /// <paramref name="areaID"></paramref>
        /// </summary>
        private void MainAreaSelect(int areaID, int questID, int grade = 1)
        {

            // Switches to the quest list before filling it with the chosen area's data.
            this.ViewChange(View.quest);

            var isNewArea = currentAreaID != areaID;
            currentAreaID = areaID;
            // The area data comes from the model; questID and grade decide which quest and grade
            // are selected.
            this.questView.mainQuestList.SetArea(this.model.GetAreaData(areaID), questID, grade);
        }

        /// <summary>
        /// Shows the list for the played quest type again, then reopens that quest's detail. Chara
        /// does nothing here because QuestListUpdate already opened its detail.
        /// </summary>
        private IEnumerator QuestRetry()
        {
            // リプレイ用に「任意の」クエストリストを表示 

            yield return this.StartCoroutine(this.AreaViewChange(SingletonObject<QuestSallyData>.Instance.questType));

            switch (SingletonObject<QuestSallyData>.Instance.questType)
            {
                // The area and grade come from the played quest's master, so the list opens on the
                // same area and grade.
                case QuestType.Main:
                    {
                        // エリア画面表示
                        var questMaster = SingletonObject<QuestSallyData>.Instance.questData.GetMaster();
                        // The played quest and its grade are selected in the list.
                        this.MainAreaSelect(questMaster.area_id, SingletonObject<QuestSallyData>.Instance.questData.QuestID(), questMaster.grade);
                        // クエスト詳細画面表示
                        this.ShowMainQuestDetailView(SingletonObject<QuestSallyData>.Instance.questData);
                    }
                    break;

                case QuestType.Daily:
                    {
                        this.ShowDaylyQuestDetailView(SingletonObject<QuestSallyData>.Instance.questData);
                    }
                    break;


                // The detail was already opened by QuestListUpdate while isRetry was still true.
                case QuestType.Chara:
                    {
                        break;
                    }

                // The event detail reads its quest from the stored sally data.
                case QuestType.Event:
                    {
                        this.ShowEventQuestDetailView();
                        break;
                    }

            }
        }


        /// <summary>
        /// ストーリークリア後 その次のステージを選択状態にする
        /// </summary>
        /// <returns></returns>
        private IEnumerator NextQuestSelect()
        {
            // リプレイ用に「任意の」クエストリストを表示 

            yield return this.StartCoroutine(this.AreaViewChange(SingletonObject<QuestSallyData>.Instance.questType));



            switch (SingletonObject<QuestSallyData>.Instance.questType)
            {
                case QuestType.Main: //メインストーリー部分
                    {
                        // エリア画面表示
                        var areaID = SingletonObject<QuestSallyData>.Instance.questData.AreaID();
                        var questID = SingletonObject<QuestSallyData>.Instance.questData.QuestID();
                        var gradeNum = SingletonObject<QuestSallyData>.Instance.questData.Grade();
                        var routeNum = SingletonObject<QuestSallyData>.Instance.questData.RouteNum;
                        // Both default to the cleared quest, so it stays selected when nothing
                        // later is open.
                        int nextAreaId = areaID;
                        int nextQuestId = questID;
                        //大元のエリアデータ
                        Debug.Log(this.model.GetAreaData(areaID).GetGradeQuestList(gradeNum).QuestList.Last().RouteMax() + "-" + routeNum);

                        //最後のクエストか
                        if (this.model.GetAreaData(areaID).GetGradeQuestList(gradeNum).QuestList.Last().QuestID() == questID && this.model.GetAreaData(areaID).GetGradeQuestList(gradeNum).QuestList.Last().RouteMax() == routeNum)
                        {
                            //次のエリア情報

                            if (this.model.GetAreaData(areaID + 1) != null && this.model.GetAreaData(areaID + 1).GetAreaStatus() != AreaData.AreaProgressStatus.StatusLock && this.model.GetAreaData(areaID + 1).GetGradeQuestList(gradeNum).IsOpenGrade())
                            {
                                // Moves on only when the cleared quest was the last of its grade
                                // on its final route, and the next area exists, is not locked and
                                // has the same grade open. Example: quest 10 is last in area 3
                                // grade 1 with RouteMax 2; clearing route 2 selects the first
                                // quest of area 4 grade 1.
                                nextAreaId = areaID + 1;
                                nextQuestId = this.model.GetAreaData(nextAreaId).GetGradeQuestList(gradeNum).QuestList.First().QuestID();
                            }
                        }
                        else //最後のクエストが違う
                        {
                            // Otherwise the next quest is the one whose ID is one higher in the
                            // same grade. For example, after quest 7 it selects quest 8 if that
                            // quest is open or cleared.
                            var tempQuest = this.model.GetAreaData(areaID).GetGradeQuestList(gradeNum).QuestList.FirstOrDefault(each => each.QuestID() == questID + 1);
                            if (tempQuest != null) //かぶってるとき
                            {
                                if (tempQuest.GetClearStatus == AbstractQuestData.ClearStatus.open || tempQuest.GetClearStatus == AbstractQuestData.ClearStatus.clear)
                                {
                                    nextQuestId = questID + 1;
                                }
                            }
                        }

                        // Opens the chosen area's list with the chosen quest and the cleared
                        // quest's grade.
                        MainAreaSelect(nextAreaId, nextQuestId, gradeNum);
                    }
                    break;

                // Daily, Chara and Event only get their list shown by AreaViewChange.
                case QuestType.Daily:
                    break;


                case QuestType.Chara:
                    break;

                case QuestType.Event:
                    break;

            }

        }

        protected override void Release()
        {
        }

        private void QuestSelect(int questID)
        {
            // Only stores the ID; nothing else reads it here.
            currentQuestID = questID;
        }



    }
}
