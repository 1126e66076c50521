/*
 * Displays one mission row: title, description, period, progress text and gauge, a category icon
 * and reward elements. It also wires the receive and challenge buttons. Show must run first to
 * store the shared mission data, model, category and attention image, because Initialize reads the
 * user's record for the master's id from that data. The status field drives the buttons: status 2
 * enables receiving and is what the model's close request sends, status 3 shows the achieved stamp
 * and hides the receive button image, and status is 0 when the user has no record. UpdateMission
 * and UpdateDataView redraw the row after a close response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace Brasatia.Mission
{
    /// <summary>
    /// ミッション情報を表示するクラス。受取りクラス
    /// </summary>
    public class MissionDataView : MonoBehaviour
    {

        /// <summary>
        /// ミッションのタイトル
        /// </summary>
        public Text missionTitleText;

        /// <summary>
        /// ミッションのコンディション
        /// </summary>
        public Text missionCondition;

        /// <summary>
        /// 受取期限
        /// </summary>
        public Text missionClearLimit;

        /// <summary>
        /// 現在の進行度
        /// </summary>
        public Text progressText;


        /// <summary>
        /// LoadGroupIcon sets this icon's bundle, atlas and file name from the mission's group id
        /// before loading it.
        /// </summary>
        public CommonIconImage missionCategoryImage;

        /// <summary>
        /// 進行度ゲージ
        /// </summary>
        public Image progressGage;


        /// <summary>
        /// 受取ボタン
        /// </summary>
        public Button rewardButton;

        /// <summary>
        /// 挑戦ボタン
        /// </summary>
        public Button challengeButton;

        /// <summary>
        /// 報酬リスト
        /// </summary>
        public RectTransform rewardList;

        /// <summary>
        /// リワードエレメントprefab
        /// </summary>
        public GameObject rewardElement;

        /// <summary>
        /// 報酬画像
        /// </summary>
        public CommonIconImage rewardImage;


        /// <summary>
        /// 報酬数
        /// </summary>
        public Text elementNum;


        /// <summary>
        /// ミッション達成したら表示する画像
        /// </summary>
        public Image acquiredReward;

        /// <summary>
        /// ミッション情報
        /// </summary>
        [NonSerialized]
        public MissionData data;

        /// <summary>
        /// ユーザーに紐つくミッション情報
        /// </summary>
        [NonSerialized]
        public UserMission userMission;

        /// <summary>
        /// ミッションポップアップ
        /// </summary>
        public AchievementPopup achievementPopup;

        /// <summary>
        /// ミッションId
        /// </summary>
        [NonSerialized]
        public int mission_id;

        /// <summary>
        /// Copied from the user record, or 0 when there is none. The model's close request selects
        /// rows whose status is 2.
        /// </summary>
        [NonSerialized]
        public int status;

        /// <summary>
        /// ミッションモデル
        /// </summary>
        private MissionModel model;

        /// <summary>
        /// ミッションカテゴリー
        /// </summary>
        public MissionCategory category;

        /// <summary>
        /// サブアテンション画像
        /// </summary>
        private Image subAttentionImage;

        /// <summary>
        /// The tab view this row belongs to, passed on to the achievement popup.
        /// </summary>
        private MissionViewBase viewBase;


        /// <summary>
        /// 表示処理
        /// </summary>
        /// <param name="data">ミッションデータ</param>
        /// <param name="model">ミッションモデル</param>
        /// <param name="category">ミッションカテゴリ</param>
        /// <param name="subAttentionImage">サブアテンション画像</param>
        public void Show(MissionData data, MissionModel model, MissionCategory category, Image subAttentionImage)
        {
            this.subAttentionImage = subAttentionImage;
            this.data = data;
            this.category = category;
            this.model = model;
        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize(MissionMaster missionMaster, MissionViewBase MissionView)
        {
            mission_id = missionMaster.mission_id;
            // Every helper below treats a null record as no progress, not receivable and not
            // achieved.
            userMission = data.GetUserMission(mission_id);
            status = userMission == null ? 0 : userMission.status;
            missionTitleText.text = missionMaster.title;
            missionCondition.text = missionMaster.description;
            this.missionClearLimit.text = data.MissionPeriod(missionMaster);
            progressGage.fillAmount = GetProgressGageValue(missionMaster);
            viewBase = MissionView;
            GetProgressValue();
            // The order below matters. The interactable flag is set from the status before
            // SettiongRewardIcon, which can only turn it off when there are no rewards.
            // LoadGroupIcon runs after the challenge button is shown, so its catch branch can hide
            // the button for groups it cannot place.
            rewardButton.interactable = IsEnableButton();
            // The challenge button appears only while the mission is neither receivable (status 2)
            // nor achieved (status 3).
            challengeButton.gameObject.SetActive(!IsEnableButton() && !IsActiveStamp());
            IsActiveButton();
            acquiredReward.gameObject.SetActive(IsActiveStamp());
            LoadGroupIcon(missionMaster.group_id);
            SettiongRewardIcon(MissionData.GetMissionReward(missionMaster.mission_id));
            rewardButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Clicking opens an achievement popup for this master's rewards.
            rewardButton.onClick.AddListener(() =>
            {
                CreatePopup(missionMaster);
            });
            challengeButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Clicking leaves for the scene tied to the mission's group.
            challengeButton.onClick.AddListener(() =>
            {
                ChallengeMission(missionMaster);
            });
        }


        /// <summary>
        /// ミッションカテゴリごとのテクスチャ表示
        /// </summary>
        /// <param name="group_id">ミッション分類</param>
        private void LoadGroupIcon(int group_id)
        {
            missionCategoryImage.assetBundleID = AssetbundleID.MISSION;
            missionCategoryImage.atlasName = "Mission";
            // Groups 1001, 1002, 1003, 1004, 1006 and 1012 get their own tab art. Every other
            // listed group, and the default, get an empty name, which the fallback below replaces.
            switch (group_id)
            {
                // パーティ編成系
                case 1001:
                    missionCategoryImage.fileName = "mission_tab_party";
                    break;
                // クエスト系
                case 1002:
                    missionCategoryImage.fileName = "mission_tab_quest";
                    break;
                // 部屋系
                case 1006:
                    missionCategoryImage.fileName = "mission_tab_myroom";
                    break;
                case 1003:
                case 1004:
                case 1012:
                    missionCategoryImage.fileName = "mission_tab_myroom";
                    break;
                case 1008:
                case 1009:
                case 1010:
                case 1011:
                    missionCategoryImage.fileName = string.Empty;
                    break;
                case 1005:
                    missionCategoryImage.fileName = string.Empty;
                    break;
                case 1013:
                    missionCategoryImage.fileName = string.Empty;
                    break;
                default:
                    missionCategoryImage.fileName = string.Empty;
                    int groupId = -1;
                    try
                    {
                        // Default groups are matched to a HotokeData id that lies 10000 or 20000
                        // below the group, for example 10005 or 20005 for id 5. First throws when
                        // nothing matches, and the catch then hides the challenge button.
                        groupId = HotokeData.GetIDList().First(id => group_id == 10000 + id || group_id == 20000 + id);
                        missionCategoryImage.fileName = string.Empty;
                    }
                    catch
                    {
                        challengeButton.gameObject.SetActive(false);
                    }
                    break;
            }

            // Any empty name, including every group without its own tab art, ends up loading
            // headline_event from the same atlas.
            if (string.IsNullOrEmpty(missionCategoryImage.fileName))
            {
                missionCategoryImage.fileName = "headline_event";
            }
            missionCategoryImage.Load();
        }


        /// <summary>
        /// 進行度ゲージの値取得
        /// </summary>
        /// <param name="master">ミッションマスタ</param>
        /// <returns>現在のミッション進行度</returns>
        private float GetProgressGageValue(MissionMaster master)
        {
            if (userMission == null)
                return 0;

            // The cast makes the division floating point: numerator 3 over denominator 5 gives
            // 0.6, where integer division would give 0. Without a user record the gauge is empty.
            return (float)userMission.numerator / master.denominator;
        }


        /// <summary>
        /// IsActiveボタン取得処理
        /// </summary>
        private void IsActiveButton()
        {
            // With no record the image keeps its current state; with a record, it is hidden only
            // for status 3.
            if (userMission != null)
            {
                rewardButton.image.enabled = userMission.status != 3;
            }
        }


        /// <summary>
        /// 達成スタンプの表示判定
        /// </summary>
        /// <returns>true=>表示, false=>非表示</returns>
        private bool IsActiveStamp()
        {
            if (userMission == null)
                return false;
            return userMission.status == 3;
        }

        /// <summary>
        /// 進行度対象数値 / 分母
        /// </summary>
        private void GetProgressValue()
        {
            int progress = 0;
            int denominator = data.ProgressMax(mission_id);
            // The text uses the master's denominator, found by mission id. The progress is the
            // user's numerator, or 0 without a record, so an untouched mission with denominator 5
            // shows "0/5".
            denominator = MasterDataManager.Data.Mission
                .Find((a) => { return a.mission_id == mission_id; }).denominator;
            if (userMission != null)
            {
                progress = userMission.numerator;
            }

            progressText.text = progress.ToString() + "/" + denominator.ToString();
        }

        /// <summary>
        /// ボタン押下の有効判定
        /// </summary>
        private bool IsEnableButton()
        {
            // Only a user record with status 2 counts as receivable.
            if (userMission == null)
                return false;

            if (userMission.status == 2)
                return true;
            return false;
        }

        /// <summary>
        /// ミッション報酬のアイコン画像設定
        /// </summary>
        /// <param name="rewardList">報酬リスト</param>
        private void SettiongRewardIcon(List<MissionRewardMaster> rewardList)
        {
            var name = rewardImage.name;
            var num = elementNum.name;

            var listCount = rewardList.Count;
            // An empty reward list forces the button off; otherwise the value already set from the
            // status is kept.
            rewardButton.interactable = (listCount != 0) ? rewardButton.interactable : false;

            for (int i = 0; i < listCount; i++)
            {
                // Creates one RewardElement per reward under the reward list container, in list
                // order.
                var element = Instantiate(rewardElement, this.rewardList)
                    .GetComponent<RewardElement>();
                element.Initialize(rewardList[i]);
            }
        }


        /// <summary>
        /// ボタン押下時、報酬ポップアップ生成
        /// </summary>
        /// <param name="missionMaster">ミッションマスタ</param>
        public void CreatePopup(MissionMaster missionMaster)
        {
            // The popup is moved to the front UI layer, and Show then gives it the model,
            // category, this row, the attention image and the tab view. The reward setup coroutine
            // runs on this row's MonoBehaviour.
            var popup = Instantiate(achievementPopup);
            HeaderManager.SetFrontUI(popup.gameObject);
// ReSharper disable once PossibleNullReferenceException
            popup.Show(model, category, this, subAttentionImage, viewBase);
            StartCoroutine(popup.Initialize(missionMaster, MissionData.GetMissionReward(missionMaster.mission_id)));
        }

        /// <summary>
        /// 挑戦ボタン押下時の時に、遷移先のシーン先をmissionGroup依存で振り分ける
        /// </summary>
        /// <param name="missionMaster">ミッションマスタ</param>
        public void ChallengeMission(MissionMaster missionMaster)
        {
            // The group id is cast to MissionGroup. Ids without a named case, including the
            // HotokeData-based ones, reach the default branch.
            switch ((MissionGroup) Enum.ToObject(typeof(MissionGroup), missionMaster.group_id))
            {
                //編成シーン
// ReSharper disable once IdentifierTypo
                case MissionGroup.PARTY_AFTER:
                    SceneSystemManager.ChangeScene(SceneID.FORMATION);
                    break;
                //クエストシーン
// ReSharper disable once IdentifierTypo
                case MissionGroup.BATTLE_AFTER:
                    SceneSystemManager.ChangeScene(SceneID.QUEST);
                    break;
                //菜園シーン
// ReSharper disable once StringLiteralTypo
// ReSharper disable once IdentifierTypo
                case MissionGroup.GARDEN_OFFERING:
// ReSharper disable once StringLiteralTypo
                case MissionGroup.GARDEN_HARVEST:
// ReSharper disable once StringLiteralTypo
// ReSharper disable once IdentifierTypo
                case MissionGroup.DUTY_AFTER:
// ReSharper disable once StringLiteralTypo
                case MissionGroup.FURNITURE_BUY:
                    SceneSystemManager.ChangeScene(SceneID.GARDEN);
                    break;
                //ガチャシーン
// ReSharper disable once IdentifierTypo
                case MissionGroup.GACHA_PLAY:
                    SceneSystemManager.ChangeScene(SceneID.GACHATOP);
                    break;
                //強化シーン
// ReSharper disable once StringLiteralTypo
                case MissionGroup.CHAR_REINFORCE:
                case MissionGroup.CHAR_EVOLUTION:
// ReSharper disable once StringLiteralTypo
                case MissionGroup.EQUIP_REINFORCE:
                case MissionGroup.EQUIP_EVOLUTION:
                    SceneSystemManager.ChangeScene(SceneID.UPGRADE);
                    break;
                //フレンド依頼シーン
                case MissionGroup.FRIEND_ACCEPT:
                    SceneSystemManager.ChangeScene(SceneID.FRIEND);
                    break;
                //混御魂各部屋へ
                default:
                    int groupId = -1;
                    try
                    {
                        groupId = HotokeData.GetIDList()
                            .First(id => missionMaster.group_id == 10000 + id || missionMaster.group_id == 20000 + id);
                    }
                    catch
                    {
                        groupId = -1;
                    }

                    if (groupId != -1)
                    {
                        // For example, with id 5, group 10005 leaves 10000 and opens the gacha top
                        // scene, while group 20005 leaves 20000 and opens the upgrade scene. When
                        // no id matches, groupId stays -1 and no scene change happens.
                        if (missionMaster.group_id - groupId == 10000)
                        {
                            SceneSystemManager.ChangeScene(SceneID.GACHATOP);
                        }

                        if (missionMaster.group_id - groupId == 20000)
                        {
                            SceneSystemManager.ChangeScene(SceneID.UPGRADE);
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// データの更新処理
        /// </summary>
        /// <param name="userMission">ユーザーミッション情報</param>
        public void UpdateMission(List<UserMission> userMission)
        {
            // Views that had no user mission at setup are refreshed only when the new list
            // contains their id.
            if (this.userMission == null && userMission.All(a => a.mission_id != mission_id))
            {
                return;
            }
            // If the list has no entry for this id, both All calls see an empty sequence and
            // return true, so the image is enabled and the stamp shown.
            rewardButton.image.enabled = userMission.Where(a => a.mission_id == mission_id).All(a => a.status != 3);
            acquiredReward.gameObject.SetActive(userMission.Where(a => a.mission_id == mission_id).All(a => a.status == 3));
            // SingleOrDefault gives null when the id is absent, and throws if the list holds the
            // id more than once.
            this.userMission = userMission.SingleOrDefault(a => a.mission_id == mission_id);
            UpdateDataView();
        }


        /// <summary>
        /// データの更新処理
        /// </summary>
        public void UpdateDataView()
        {
            // Recomputes the status, gauge and progress text from the current record, in the same
            // way as Initialize.
            status = userMission == null ? 0 : userMission.status;


            // The master is looked up again by id, since the row keeps only the id.
            var missionMaster = MasterDataManager.Data.Mission.Find((a) => { return a.mission_id == (int) mission_id; });
            progressGage.fillAmount = GetProgressGageValue(missionMaster);
            GetProgressValue();
            // Both conditions are required here at once: status 2 and at least one reward for the
            // mission.
            rewardButton.interactable = IsEnableButton() && MissionData.GetMissionReward(mission_id).Count != 0;
            // The challenge button is only ever hidden here, never shown again.
            if (IsEnableButton() || IsActiveStamp())
            {
                challengeButton.gameObject.SetActive(false);
            }
        }
    }
}
