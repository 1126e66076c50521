/*
 * Drives the home screen. Before setup it copies the partner ids from the first home response onto
 * the character controller, then builds the asset bundle list from those ids, the scenery id, the
 * news master and the tutorial flag. Initialize wires the menu buttons to scene changes and the
 * header's flower and receive events, and asks the server for home info, whose callback sets the
 * header and menu badges. It then starts a chain of login popups in this order: birthday scene,
 * tutorial summary, login bonuses, first-friend bonus and news, followed by an offer to resume an
 * unfinished battle. While the mail box is open, isOpenMailBox makes every menu button ignore
 * clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using UniRx;

using CalbeTia;
using CalbeTia.Object;
using CalbeTia.Manager;
using CalbeTia.Sound;
using CalbeTia.CommunicationProtocol;

using Brasatia.Protocol.Tutorial.Update;
using Brasatia.Protocol.Home.First;
using Brasatia.HomeCharacter;
using Brasatia.Common;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using Brasatia.Common.Master;
using Brasatia.Protocol.Home.Info;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Bonus;
using Brasatia.Option;
using Brasatia.MailBox;
using Brasatia.HomeBanner;
using Brasatia.Protocol.Quest.Resume;

namespace Brasatia
{
    /// <summary>
    /// GetRequiredAssetBundles reads partnerID and subPartnerID, which only PreInitialize sets, so
    /// the bundle list depends on that hook having run first.
    /// </summary>
    public class HomeController : CalbeTia.MVC.ControllerBase
    {
        private const int DEFALT_BACKGROUND = 1;
        #region Public Parameter

        public Image backgroundImage;
        /// <summary>
        /// Both clouds are hidden while the flower view is open and shown again on the next tap.
        /// </summary>
        public GameObject cloud_1;
        public GameObject cloud_2;

        public Button questButton;
        public Button gachaButton;
        public Button gardenButton;
        public Button formationButton;
        public Button upgradeButton;
        public Button MissionButton;
        public Button partnerButton;
        /// <summary>
        /// The click entry built in QuestResume is added to this trigger when the flower button is
        /// pressed and removed in WindowSelect, so one tap on the screen brings the menus back.
        /// </summary>
        public EventTrigger eventTrigger;

        [SerializeField]
        private GameObject _upperMenu;

        [SerializeField]
        private GameObject _underMenu;

        /// <summary>
        /// Holds the BannerController; it is initialized in Initialize, and after the flower view
        /// it is shown again only according to that controller's isShowBanner.
        /// </summary>
        [SerializeField]
        private GameObject _bannerGroup;

        /// <summary>
        /// Instantiated only the first time the mail box opens; the instance is then kept in
        /// _reciveBox and reactivated on later opens.
        /// </summary>
        public GameObject receiveboxControllerPrefab;
        #endregion

        #region Private Parameter
        private GameObject _reciveBox;
        /// <summary>
        /// Created in QuestResume at the end of the login popup chain; OnFlowerButton adds this
        /// same instance to the trigger and WindowSelect removes it by reference.
        /// </summary>
        private EventTrigger.Entry _eventEntry;

        [SerializeField]
        private HomeCharController charController;

        [SerializeField]
        private HomeNews homenews;

        [SerializeField]
        private BirthDaySerifController birtdaySerif;

        /// <summary>
        /// Cached badge components written by HomeInfoCallBack; they are assigned in Initialize
        /// before the home-info request goes out.
        /// </summary>
        private HomeMenuButton _btnGacha;
        private HomeMenuButton _btnGarden;
        private HomeMenuButton _btnMission;

        /// <summary>
        /// True from the receive button press until the mail box close button is clicked.
        /// </summary>
        private bool isOpenMailBox;
        #endregion
        private const int FIXED_ID = 35;

        #region Initialize Method
        /// <summary>
        /// Runs before the bundle list is built, so the partner ids it copies are available to
        /// GetRequiredAssetBundles and to the character controller's own setup.
        /// </summary>
        protected override IEnumerator PreInitialize()
        {
            // ホームキャラの必要情報をセットしておく
            charController.partnerID = GameData.Instance.responseHomeFirst.user.partner_id;
            charController.subPartnerID = GameData.Instance.responseHomeFirst.user.sub_partner_id;
            return base.PreInitialize();
        }

        /// <summary>
        /// The background bundle name uses the scenery id padded to five digits, e.g. 12 becomes
        /// 00012, the same name SetBackGround later asks for as the sprite.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            List<string> ids = new List<string>();
            ids.Add(AssetbundleID.HOME);
            ids.Add(AssetbundleID.CHARACTER_LIVE2D(charController.partnerID));
            ids.Add(AssetbundleID.CHARACTER_SOUNDS(charController.partnerID));
            ids.Add(AssetbundleID.BACKGROUND(string.Format("{0:D5}", GameData.Instance.responseHomeFirst.user.scenery_id)));
            ids.Add(AssetbundleID.COMMON);
            ids.Add(AssetbundleID.BGM_HOME);

            ids.Add(AssetbundleID.FORMATION);
            ids.Add(AssetbundleID.FORMATION_EQUIPSLOT);
            ids.Add(AssetbundleID.SEATICON);

            // One news bundle is added per news master entry, keyed by its banner id.
            MasterDataManager.Data.News.ForEach(a =>
            {
                ids.Add(AssetbundleID.HOME_NEWS(a.banner_id));
            });
            ids.Add(SoundConfigure.GetCommonVoiceBundleName(charController.partnerID));
            // A sub partner id of 0 means there is none, so its Live2D and voice bundles are not
            // requested.
            if (charController.subPartnerID != 0)
            {
                ids.Add(AssetbundleID.CHARACTER_LIVE2D(charController.subPartnerID));
                ids.Add(SoundConfigure.GetCommonVoiceBundleName(charController.subPartnerID));
            }

            // The tutorial bundle is needed only while the summary popup can still appear;
            // LogInPopup checks the same flag before loading the popup prefab from this bundle.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SUMALLY))
            {
                ids.Add(AssetbundleID.TUTORIAL);
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Unityコールバック用関数
        /// ホーム情報を更新する
        /// </summary>
        public void UpdateHomeInfo()
        {
            // The response is handled by HomeInfoCallBack, which refreshes the header icons and
            // the menu badges.
            var request = new RequestHomeInfo();
            Protocol_HomeInfo.Send(request, HomeInfoCallBack, true, 0);
        }

        /// <summary>
        /// Only the standby reward icon download is awaited; everything after it runs in one frame,
        /// and LogInPopup is started without waiting, so Initialize finishes while the popups are
        /// still running.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            yield return StartCoroutine(AssetBundleManager.DownloadAssetBundles(Consts.LOAD_STANDBY_REWARD_ICON, false));

            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00002_HOME), 0f, 1f, null);

            // Reset so the menu buttons respond until the mail box is opened.
            isOpenMailBox = false;
            SetBackGround();

            // These must be cached before UpdateHomeInfo is called, because its callback writes
            // their badges.
            _btnGacha = gachaButton.GetComponent<HomeMenuButton>();
            _btnGarden = gardenButton.GetComponent<HomeMenuButton>();
            _btnMission = MissionButton.GetComponent<HomeMenuButton>();

            // 浄戦ボタン登録
            questButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.QUEST);
            });

            // ガチャボタン登録
            gachaButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.GACHATOP);
            });

            // 庭ボタン登録
            gardenButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.GARDEN);
            });

            // 編成ボタン登録
            formationButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.FORMATION);
            });

            // 育成ボタン登録
            upgradeButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.UPGRADE);
            });

            // 任務ボタン登録
            MissionButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.MISSION);
            });

            // パートナーボタン登録
            partnerButton.onClick.AddListener(() =>
            {
                MoveScene(SceneID.PARTNER);
            });

            questButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            gachaButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            gardenButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            formationButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            upgradeButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            MissionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            partnerButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            //ヘッダーのイベント登録
            HeaderManager.controller.onReceiveButton += OnReceiveButton;
            // Release removes both handlers; without that, the shared header would keep calling
            // into this controller after the scene ends.
            HeaderManager.controller.onFlowerButton += OnFlowerButton;
            HeaderManager.controller.headerVisible = true;

            //ホーム情報（お知らせ・受取箱・依頼）情報を問い合わせ
            UpdateHomeInfo();

            // バナーコントローラーセットアップ
            _bannerGroup.GetComponent<BannerController>().Initialize();

            HeaderManager.controller.UpdateHeader();

            StartCoroutine(LogInPopup());

            yield return null;
        }

        /// <summary>
        /// Shows the summary popup as a dialog and keeps the coroutine alive until the popup is
        /// destroyed, so LogInPopup does not move on to the login bonus while it is open.
        /// </summary>
        private IEnumerator CreateTutotrialSumallyPopup()
        {
            CommonPopup popup = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "SumallyPopup")).GetComponent<CommonPopup>();
            popup.Initialize();

            CommonDialog.ShowAsDialog(popup.gameObject);

            RectTransform t1 = popup.gameObject.GetComponent<RectTransform>();
            Vector2 v = Vector2.zero;
            // Zero offsets on both corners stretch the popup to fill its parent.
            popup.gameObject.GetComponent<RectTransform>().offsetMin = v;
            t1.offsetMax = v;

            // Take(1) means only the first result sends the tutorial update, even if the popup
            // reports more than once.
            popup.OnResult
                .Take(1)
                .Subscribe(result =>
                {
                    // Input stays blocked from the request until its response arrives; the popup
                    // is destroyed there, which ends the wait below.
                    SceneSystemManager.SetInputBlocking(true);
                    Protocol_TutorialUpdate.Send(new RequestTutorialUpdate()
                    {
                        flag = 65536
                    }, res =>
                    {
                        // The local flag is set after the server accepts the update, so
                        // GetRequiredAssetBundles and LogInPopup skip the tutorial on later
                        // visits.
                        GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.SUMALLY);
                        Destroy(popup.gameObject);
                        SceneSystemManager.SetInputBlocking(false);
                    }, true, 0);
                });

            // 破棄されるまで待つ
            yield return new WaitUntil(() => popup == null);
        }
        #endregion

        #region MenuButton Method
        /// <summary>
        /// Every menu button routes through here, so one flag check guards them all.
        /// </summary>
        void MoveScene(string sceneName)
        {
            // 受取箱開いていたらなにもしない
            if (isOpenMailBox)
                return;

            SceneSystemManager.ChangeScene(sceneName);
        }
        #endregion

        /// <summary>
        /// 背景を設定する
        /// </summary>
        void SetBackGround()
        {
            // Uses the same five-digit padding as GetRequiredAssetBundles, so the bundle loaded
            // there holds the sprite named here.
            string backgorundID = string.Format("{0:D5}", GameData.Instance.responseHomeFirst.user.scenery_id);
            backgroundImage.SetSpriteByAsset(AssetbundleID.BACKGROUND(backgorundID), backgorundID, null, false, true);
        }

        #region 起動時自動実行されるポップアップ
        /// <summary>
        /// LogIn時の一番最初の起動時自動で実行されるポップアップ
        /// お知らせ
        /// </summary>
        IEnumerator LogInPopup()
        {
            // The home character is set up before any popup, so no popup starts until it is ready.
            yield return StartCoroutine(charController.Initialize());

            // バースデーボイスのチェック
            // The server gives the birthday without a year ("02-29"): one that does not parse in this year is read in the leap year 2000.
            DateTime birthDay = DateTime.TryParse(GameData.Instance.responseHomeFirst.user.game_birthday, out var date) ? date : DateTime.Parse("2000-" + GameData.Instance.responseHomeFirst.user.game_birthday);
            // Only month and day are compared with the game clock, so the year of the birthday
            // plays no part.
            DateTime toDay = TimeSystemManager.Instance.Now;
            // The birthday scene plays only while IsFirst is still false, the same condition as
            // the news, and IsFirst is set at the end of this method.
            if (!GameData.Instance.IsFirst && birthDay.Month == toDay.Month && birthDay.Day == toDay.Day)
            {
                yield return StartCoroutine(BirthdayAdvStart());
            }

            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SUMALLY))
            {
                yield return StartCoroutine(CreateTutotrialSumallyPopup());
            }

            // LogInBonusPopup waits until each bonus panel is destroyed; FirstFriendPopup returns
            // once its view is shown, without waiting for it to close.
            yield return StartCoroutine(LogInBonusPopup());
            yield return StartCoroutine(FirstFriendPopup());


            // 一回目のホーム遷移時のみ実行
            if (!GameData.Instance.IsFirst)
            {
                // お知らせを表示する
                yield return StartCoroutine(homenews.Initialize());
            }

            // Set after the popups, so a later return to home skips the birthday scene and the
            // news.
            GameData.Instance.IsFirst = true;

            // Started without waiting; it also builds the click entry the flower view needs.
            StartCoroutine(QuestResume());
        }

        /// <summary>
        /// Plays a copy of the birthday dialogue prefab in front of the UI, then destroys it inside
        /// a scene transition so its removal is covered.
        /// </summary>
        IEnumerator BirthdayAdvStart()
        {
            BirthDaySerifController birthdayAdv = Instantiate<BirthDaySerifController>(birtdaySerif);

            HeaderManager.SetFrontUI(birthdayAdv.gameObject);
            yield return StartCoroutine(birthdayAdv.StartAdv());

            yield return StartCoroutine(SceneSystemManager.Transition(() =>
            {
                Destroy(birthdayAdv.gameObject);
            }));
        }

        /// <summary>
        /// ログイン回数ボーナスのポップアップ
        /// </summary>
        IEnumerator LogInBonusPopup()
        {
            // Entries are handled in list order, each one waiting for its panel to close before
            // the next.
            var resp = GameData.Instance.responseHomeFirst;
            var _ModelCampaign = new LoginBonusCampaignModel();
            if (null == resp.login_bonus)
            {
                yield break;
            }
            // A count of -1 or less, or a count at or above the campaign's total_count, ends the
            // whole loop, so any later entries are skipped as well.
            foreach (var loginBonus in resp.login_bonus)
            {
                if (-1 >= loginBonus.count)
                {
                    // 表示済みなので複数表示を阻止(浄戦後復帰用)
                    break;
                }
                // Example: with total_count 7, a count of 6 shows a panel, while a count of 7 ends
                // the loop.
                if (loginBonus.count >= _ModelCampaign.loginBonus[loginBonus.campaign_id].total_count)
                {
                    break;
                }

                // ログインボーナスのプレハブを生成
                GameObject prefab = Resources.Load<GameObject>("Home/LoginBonusPanel");
                GameObject popup = Instantiate(prefab) as GameObject;
                var _View = popup.GetComponent<LoginBonusView>();
                _View.HideIconObjectPanel();
                var _Model = new LoginBonusModel(loginBonus.campaign_id);
                // The model gets the original count, read before it is overwritten below.
                _Model.loginNum = loginBonus.count;

                HeaderManager.SetFrontUI(popup);

                // The shared response is marked as shown before the panel opens.
                loginBonus.count = -1;
                // Input is blocked only while the view initializes and fills in its data.
                SceneSystemManager.SetInputBlocking(true);
                yield return StartCoroutine(_View.DoInitialize());
                _View.SetModel(_Model);
                _View.UpdateView(_ModelCampaign.loginBonus[loginBonus.campaign_id]);
                _View.visible = true;
                SceneSystemManager.SetInputBlocking(false);

                yield return null;

                // The panel destroys itself when closed; only then does the loop continue.
                yield return new WaitUntil(() => popup == null);
            }
        }

        /// <summary>
        /// 友達登録した際のボーナス
        /// </summary>
        IEnumerator FirstFriendPopup()
        {
            // Reads the same shared response object that LogInBonusPopup changes, so changes to it
            // here persist for later visits.
            ResponseHomeFirst resp = GameData.Instance.responseHomeFirst;

            // 初友達ボーナスがない場合は終了する
            if (resp.first_friend_bonus == null || 0 >= resp.first_friend_bonus.count)
                yield break;

            GameObject prefab = Resources.Load<GameObject>("Friend/FriendFirst");
            GameObject popup = Instantiate(prefab) as GameObject;
            SoundConfigure.Play(SeId.ID_00008_SPAWN_SHOUKI);

            FriendFirstView fView = popup.GetComponent<FriendFirstView>();
            // Built from the count before it is zeroed on the response below.
            FriendFirstModel fModel = new FriendFirstModel(true,resp.first_friend_bonus.count);

            // 次回以降表示しないようにフラグをセット
            resp.first_friend_bonus.count = 0;

            HeaderManager.SetFrontUI(popup);

            yield return StartCoroutine(fView.DoInitialize());
            fView.SetModel(fModel);
            fView.UpdateView();
            fView.visible = true;
        }

        IEnumerator QuestResume()
        {

            // Rebuilt on each call; because WindowSelect removes it by reference, it must be the
            // same instance that OnFlowerButton added.
            _eventEntry = new EventTrigger.Entry();
            _eventEntry.eventID = EventTriggerType.PointerClick;
            _eventEntry.callback.AddListener(WindowSelect);

            // クエスト途中ならポップアップ表示し、再開処理を行う
            if (GameData.Instance.responseHomeFirst.is_quest_resume == 1)
            {
                // The resume request is sent from the dialog callback, and the battle data is
                // prepared only after the server answers.
                CommonDialog.ShowConfirmDialog("未終了のバトルがあります。\n浄戦に遷移します。", () =>
                {
                    Protocol_QuestResume.Send(new RequestQuestResume(), (_) =>
                    {
                        // Status 1 is treated as success; any other status shows a failure dialog
                        // and stays on the home screen.
                        if (_.status == 1)
                        {
                            QuestResumeData.Instance.responseQuestResumeData = _.data.result;
                            // Cleared on success so a later home visit does not offer the resume
                            // again.
                            GameData.Instance.responseHomeFirst.is_quest_resume = 0;


                            //クエスト浄戦データをセットする

                            if (_.data.result.common.event_id == 0 && _.data.result.common.hotoke_id == 0)
                            {
                                // メインorデイリー
                                // 復帰パーティ情報を格納
                                List<HotokeData> list = new List<HotokeData>();

                                // エリア番号で分けて入れ込む。

                                if (_.data.result.common.area_id > 100)
                                {
                                    // Area ids above 100 resume as daily quests, e.g. 101 gives
                                    // Daily, while 100 gives Main.
                                    QuestSallyData.Instance.questType = QuestType.Daily;
                                }
                                else
                                {
                                    QuestSallyData.Instance.questType = QuestType.Main;
                                }

                                // The master row is matched on quest id, grade and area id from
                                // the resume data, and the route id is passed along.
                                QuestSallyData.Instance.questData = new QuestData(MasterDataManager.Data.Quest.Find(each => each.quest_id == _.data.result.common.quest_id && each.grade == _.data.result.common.grade && each.area_id == _.data.result.common.area_id), _.data.result.common.route_id);

                                foreach (var hotokeData in QuestResumeData.Instance.responseQuestResumeData.common.battle.member.player)
                                {
                                    // Each party member is rebuilt from the player's own hotoke
                                    // list by character id, in the order the battle data lists
                                    // them.
                                    list.Add(new HotokeData(GameData.Instance.hotoke.Find(each => each.hotoke_id == hotokeData.character_id)));
                                }

                                QuestSallyData.Instance.partyData = list;

                            }
                            else if (_.data.result.common.event_id > 0)
                            {

                                // Reached when event_id is positive, whatever hotoke_id holds.
                                QuestSallyData.Instance.questType = QuestType.Event;


                                // イベントクエストリスタート
                                QuestSallyData.Instance.isEvent = true;
                                // イベントクエストはmasterdataが違うから別にキャストさせる
                                QuestSallyData.Instance.eventQuestData = new EventQuestData(MasterDataManager.Data.EventQuest.Find(each => each.event_id == _.data.result.common.event_id && each.grade == _.data.result.common.grade && each.quest_id == _.data.result.common.quest_id), _.data.result.common.route_id);

                                // 復帰パーティ情報を格納
                                List<HotokeData> list = new List<HotokeData>();
                                foreach (var hotokeData in QuestResumeData.Instance.responseQuestResumeData.common.battle.member.player)
                                {
                                    list.Add(new HotokeData(GameData.Instance.hotoke.Find(each => each.hotoke_id == hotokeData.character_id)));
                                }

                                QuestSallyData.Instance.partyData = list;
                            }
                            else
                            {
                                // Reached when event_id is negative, or when event_id is 0 and
                                // hotoke_id is nonzero.
                                QuestSallyData.Instance.questType = QuestType.Chara;


                                // キャラクエストリスタート
                                ResumeCommon battleData = _.data.result.common;

                                QuestSallyData.Instance.isHotoke = true;
                                // キャラクエストはmasterdataが違うから別にキャストさせる
                                QuestSallyData.Instance.charQuestData = new CharacterQuestData(MasterDataManager.Data.HotokeQuest.Find(each => each.hotoke_id == battleData.hotoke_id && each.quest_id == battleData.quest_id), battleData.route_id);

                                // 復帰パーティ情報を格納
                                CharacterQuestData quest = QuestSallyData.Instance.charQuestData;
                                // The party is not taken from the battle member data; it is a
                                // fixed six-slot list built from the master's character and level.
                                QuestSallyData.Instance.partyData = GetCharQuestHotokeList(quest.GetMaster().hotoke_id, quest.GetMaster().hotoke_level);
                            }

                            // Leader slot and party number are set for all three quest types
                            // before the battle scene loads.
                            QuestSallyData.Instance.leader_slotNo = _.data.result.common.party.leader_slot;
                            QuestSallyData.Instance.partyNo = _.data.result.common.party.party_no;
                            SceneSystemManager.ChangeScene(SceneID.BATTLE);
                        }
                        else
                        {
                            CommonDialog.ShowConfirmDialog("再開できませんでした。", null);
                        }

                    }, true, 0);
                });
            }
            yield return null;
        }
        #endregion
        #region Communication CallBack
        /// <summary>
        /// A null result only logs an error and leaves every badge as it was.
        /// </summary>
        private void HomeInfoCallBack(ResponseCommon<ResponseHomeInfo> res)
        {
            if(res.data.result == null)
            {
                Debug.LogError("NG get ResponseHome.");
            }
            else
            {
                Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.data.result));
                // Stored on GameData and then used for the book icon.
                GameData.Instance.newFriendAccept = CheckWaitFriendAccept(res.data.result.friend_wait_accept);
                HeaderManager.controller.DisplayLetter(res.data.result.news);
                HeaderManager.controller.DisplayReceive(res.data.result.mailbox);
                HeaderManager.controller.DisplayBook(GameData.Instance.newFriendAccept);
                // The gacha and garden badges read the first home response, not this one, so they
                // reflect the values received at login.
                _btnGacha.visibleBadge = ChackDailyFreeGacha(GameData.Instance.responseHomeFirst.gacha);
                _btnGarden.visibleBadge = CheckGardenDuty(GameData.Instance.responseHomeFirst.duty);
                // Any nonzero mission value shows the badge.
                _btnMission.visibleBadge = (res.data.result.mission != 0) ? true : false;
            }
        }
        #endregion
        #region Header Event Method
        /// <summary>
        /// Hides the header, clouds, menus, banners and partner button, then adds the click entry
        /// so the next tap on the trigger area calls WindowSelect.
        /// </summary>
        void OnFlowerButton(object data)
        {
            HeaderManager.controller.headerVisible = false;

            cloud_1.SetActive(false);
            cloud_2.SetActive(false);
            _upperMenu.SetActive(false);
            _underMenu.SetActive(false);
            _bannerGroup.SetActive(false);
            partnerButton.gameObject.SetActive(false);
            eventTrigger.triggers.Add(_eventEntry);
        }

        /// <summary>
        /// 花アイコンが開いている時に画面をタッチされたか？を判定してる
        /// </summary>
        /// <param name="data"></param>
        void WindowSelect(BaseEventData data)
        {
            HeaderManager.controller.headerVisible = true;
            cloud_1.SetActive(true);
            cloud_2.SetActive(true);
            _upperMenu.SetActive(true);
            _underMenu.SetActive(true);
            // The group is first hidden and then set from isShowBanner, so it ends up visible only
            // when that flag is true.
            _bannerGroup.SetActive(false);
            var _BannerController = _bannerGroup.GetComponent<BannerController>();
            _bannerGroup.SetActive(_BannerController.isShowBanner);
            partnerButton.gameObject.SetActive(true);
            // Removing the entry makes later taps do nothing until the flower button is pressed
            // again.
            eventTrigger.triggers.Remove(_eventEntry);
        }

        void OnReceiveButton(object data)
        {
            // The header's fetch flag stays set until the mail box controller calls the
            // onEndProtocol_MailboxFetchSend callback assigned in ShowMailBox.
            HeaderManager.controller.SetIsDuringProtocol_MailboxFetchSend(true);
            isOpenMailBox = true;

            StartCoroutine(ShowMailBox());
        }

        IEnumerator ShowMailBox()
        {
            // The box is created once and put in front of the UI; later opens only reactivate it.
            if (_reciveBox == null)
            {
                _reciveBox = Instantiate(receiveboxControllerPrefab);
                HeaderManager.SetFrontUI(_reciveBox);
            }

            _reciveBox.SetActive(true);

            var controller = _reciveBox.GetComponent<MailBoxController>();

            controller.gameObject.SetActive(true);

            // Reassigned on every open, so it replaces the previous callback rather than adding
            // another.
            controller.onEndProtocol_MailboxFetchSend = () =>
            {
                HeaderManager.controller.SetIsDuringProtocol_MailboxFetchSend(false);
            };

            yield return StartCoroutine(controller.Initialize());

            // Each open adds another listener; all of them only clear isOpenMailBox, so the menu
            // buttons work again after the box is closed.
            controller.view.boxCloseButton.onClick.AddListener(() =>
            {
                isOpenMailBox = false;
            });

            yield return null;
        }
        #endregion
        /// <summary>
        /// Unhooks the header events added in Initialize.
        /// </summary>
        protected override void Release()
        {
            HeaderManager.controller.onFlowerButton -= OnFlowerButton;
            HeaderManager.controller.onReceiveButton -= OnReceiveButton;
        }
        private void OnDisable()
        {
            // 戻ってきたときに背景の音量をデフォルトで戻す
            SoundManager.SetVolume(OptionPrefs.volumeData.BGM, SoundType.BGM);
        }

        /// <summary>
        /// 無料ガチャが引けるかどうか
        /// </summary>
        /// <returns>true:無料ガチャが引ける false:無料ガチャは引けない</returns>
        bool ChackDailyFreeGacha(object data)
        {
            // The argument must be a List of ResponseHomeFirstGacha, or the cast throws. The
            // method returns true as soon as one active gacha passes StillGachaPlay.
            List<ResponseHomeFirstGacha> gachaData = (List<ResponseHomeFirstGacha>)data;
            List<GachaMaster> activeGachaList = (MasterDataManager.Data.Gacha).FindAll(a =>
            {
                // An empty start or end date leaves that side of the window open; both ends are
                // excluded, e.g. a gacha starting at 10:00 is not active at exactly 10:00.
                DateTime start = string.IsNullOrEmpty(a.start_at) ? DateTime.MinValue : DateTime.Parse(a.start_at);
                DateTime end = string.IsNullOrEmpty(a.end_at) ? DateTime.MaxValue : DateTime.Parse(a.end_at);

                if (start < TimeSystemManager.Instance.Now && TimeSystemManager.Instance.Now < end)
                {
                    return true;
                }
                return false;
            });

            bool Result = false;
            foreach (GachaMaster gacha in activeGachaList)
            {
                // Only the first payment row for this gacha with discount_type 2 and first_price 0
                // is checked; a gacha without such a row is skipped.
                GachaPaymentMaster gachaPaymentMaster = (MasterDataManager.Data.GachaPayment).Find(a =>
                {
                    if (a.gacha_id == gacha.gacha_id && a.discount_type == 2 && a.first_price == 0)

                    {
                        return true;
                    }
                    return false;
                });

                if (gachaPaymentMaster == null) continue;

                Result = StillGachaPlay(gachaPaymentMaster.gacha_id, gachaData);
                if (Result == true) break;
            }
            return Result;
        }

        /// <summary>
        /// ガチャが引けるかどうか
        /// </summary>
        /// <param name="gachaId">チェックするガチャのId</param>
        /// <returns>true:ガチャが引ける false:ガチャは引けない</returns>
        bool StillGachaPlay(int gachaId, List<ResponseHomeFirstGacha> list)
        {
            // Having no entries at all, or none for this gacha, counts as playable. Otherwise it
            // is playable only if some entry for it has daily_count 0, e.g. a single entry for
            // gacha 5 with daily_count 1 gives false.
            if (list == null || list.Count == 0)
            {
                return true;
            }
            if (list.Count(a => a.gacha_id == gachaId) == 0)
            {
                return true;
            }

            ResponseHomeFirstGacha resultItem = list.Find(a =>
            {
                if (a.gacha_id == gachaId && a.daily_count == 0)
                {
                    return true;
                }
                return false;
            });
            return (resultItem == null) ? false : true;
        }

        /// <summary>
        /// 庭の茶番が行われるかどうか
        /// </summary>
        /// <returns>true:茶番が行われる false:茶番が行われない</returns>
        bool CheckGardenDuty(object data)
        {
            // The value must be a string or null. Null or empty means no badge; otherwise the
            // badge shows once that time has been reached, equality included.
            var gardenDuty = (string)data;
            if (string.IsNullOrEmpty(gardenDuty))
            {
                return false;
            }

            var dateDuty = DateTime.Parse(gardenDuty);
            if (dateDuty <= TimeSystemManager.Instance.Now)
            {
                return true;
            }

            return false;
        }

        // 招待承認アイコンが表示されるかどうかの判定
        bool CheckWaitFriendAccept(object data)
        {
            // Unboxes an int, so any other boxed type throws; only a positive count shows the
            // icon.
            int waitFriend = (int)data;

            if (0 < waitFriend)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// キャラクエスト再開時のパーティ情報を生成する
        /// </summary>
        /// <returns>The char quest hotoke list.</returns>
        public List<HotokeData> GetCharQuestHotokeList(int hotoke_id, int level)
        {
            // Builds one temporary character from master data at the given level, with exp set one
            // below the exp of the level-51 row and pollution set to its maximum.
            List<HotokeData> returnData = new List<HotokeData>();

            UserHotoke tmpHotokeData = new UserHotoke();
            tmpHotokeData.hotoke_id = hotoke_id;
            tmpHotokeData.level = level;
            tmpHotokeData.exp = MasterDataManager.Data.HotokeLevel.Find(a => a.level == 51).exp - 1;
            tmpHotokeData.pollution = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotoke_id).pollution_max;
            tmpHotokeData.pollution_max = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotoke_id).pollution_max;

            returnData.Add(new HotokeData(tmpHotokeData));
            // Five null entries pad the list to six slots, leaving the rest of the party empty.
            returnData.Add(null);
            returnData.Add(null);
            returnData.Add(null);
            returnData.Add(null);
            returnData.Add(null);

            return returnData;
        }
    }
}
