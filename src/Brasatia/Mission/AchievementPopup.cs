/*
 * AchievementPopup shows one cleared mission. Show stores the model, category, mission data and
 * parent view, and Initialize then builds the buttons, description, category icon and reward list.
 * Initialize plays the stamp animation with input blocked and only afterwards wires both buttons.
 * Either button sends the mission close request, whose callback stores the returned mission list
 * in the model, the popup and the parent view, destroys the popup, and refreshes the parent's
 * list. Show must run before a button is pressed, since the callback uses model, missionData and
 * viewBase.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Home.Info;
using Brasatia.Protocol.Mission.Close;
using Brasatia.Protocol.DataFormat.UserData;
using System.Collections.Generic;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Mission
{
    public class AchievementPopup : MonoBehaviour
    {
        [SerializeField]
        private RectTransform confrimButtonHolder = null;
        [SerializeField]
        private RectTransform closeButtonHolder = null;
        [SerializeField]
        private Button confrimButtonPref = null;
        [SerializeField]
        private Button closeButtonPref = null;
        /// <summary>
        /// These are instances created from the prefab fields above; Initialize creates them each
        /// time it runs.
        /// </summary>
        private Button confrimButton = null;
        private Button closeButton = null;
        [SerializeField]
        private Text description = null;
        [SerializeField]
        private CommonIconImage categoryIcon = null;
        [SerializeField]
        private RectTransform rewardContent = null;
        [SerializeField]
        private Image AchievementStamp = null;
        [SerializeField]
        private RewardElement rewardElement = null;

        // ミッションAPIから受け取るミッションデータ一覧
        private MissionMaster mission = null;
        private List<MissionRewardMaster> reward = null;
        public MissionModel model = null;
        // 現在選択中のカテゴリ情報
        public MissionCategory category;

        // ミッションAPIから受け取るミッションのユーザーデータ一覧
        public MissionDataView missionData = null;

        public Image subAttentionImage = null;

        public MissionViewBase viewBase = null;

        /// <summary>
        /// Holds the mission list from the last close response.
        /// </summary>
        public List<UserMission> saveMission = new List<UserMission>();
        /// <summary>
        /// データ受け取りメソッド
        /// </summary>
        /// <param name="model"></param>
        /// <param name="category"></param>
        /// <param name="missionData"></param>
        /// <param name="subAttentionImage"></param>
        /// <param name="viewBase"></param>
        public void Show(MissionModel model, MissionCategory category, MissionDataView missionData, Image subAttentionImage, MissionViewBase viewBase)
        {
            this.model = model;
            this.category = category;
            this.missionData = missionData;
            this.subAttentionImage = subAttentionImage;
            this.viewBase = viewBase;
        }

        /// <summary>
        /// ポップアップ画面の初期化処理
        /// </summary>
        /// <param name="mission"></param>
        /// <param name="reward"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator Initialize(MissionMaster mission, List<MissionRewardMaster> reward)
        {
            this.mission = mission;
            this.reward = reward;

            // Input stays blocked from here until the stamp animation finishes.
            SceneSystemManager.SetInputBlocking(true);

            confrimButton = Instantiate(confrimButtonPref, confrimButtonHolder);
            closeButton = Instantiate(closeButtonPref, closeButtonHolder);

            description.text = mission.description;
            SetCategoryIcon();
            SetRewardIcon();

            // Resumes only after PlayStampAction has waited 0.6 seconds and played the stamp
            // sound.
            yield return PlayStampAction();

            SceneSystemManager.SetInputBlocking(false);

            // Listeners are added after the animation, so neither button responds before the stamp
            // lands.
            confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            confrimButton.onClick.AddListener(SendMissionCloseRequest);

            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // Confirm and close do the same thing: both send the close request.
            closeButton.onClick.AddListener(SendMissionCloseRequest);
        }


        /// <summary> ミッションの受け取り申請送信 </summary>
        private void SendMissionCloseRequest()
        {
            // The single mission is wrapped in a one-element list for the model's request.
            model.SendMissionCloseRequest(new List<MissionDataView> { missionData },
                (res, ids) =>
                {
                    HeaderManager.controller.UpdateHeader();
                    model.userMission = res.data.result.mission;
                    this.saveMission = res.data.result.mission;
                    viewBase.data.userData = res.data.result.mission;
                    // Destroy is deferred to the end of the frame, so MissionListUpdate below
                    // still runs after Hide.
                    Hide();
                    viewBase.MissionListUpdate(viewBase.data);
                });
        }

        /// <summary>
        /// 報酬アイコンのセッティング
        /// </summary>
        private void SetRewardIcon()
        {
            var rewardLength = reward.Count;
            // An empty reward list returns early, and no reward elements are created.
            if (rewardLength == 0)
            {
                return;
            }

            reward.ForEach(each => {
                RewardElement element = Instantiate(rewardElement, rewardContent);
                element.Initialize(each);
            });
        }


        /// <summary>
        /// カテゴリーアイコンをセットするメソッド
        /// </summary>
        private void SetCategoryIcon()
        {
            categoryIcon.assetBundleID= AssetbundleID.MISSION;
            categoryIcon.atlasName = "Mission";
            // Categories outside 1 to 4 give an empty file name.
            categoryIcon.fileName = GetCategoryFileName(mission.category);
            // Because of ||, Load runs when either value is non-empty, and the bundle ID was just
            // set above.
            if(!string.IsNullOrEmpty(categoryIcon.assetBundleID) || !string.IsNullOrEmpty(categoryIcon.fileName))
            {
                categoryIcon.Load();
            }
        }

        private string GetCategoryFileName(int category)
        {
            // Maps categories 1 to 4 to main, daily, event and beginner tab sprites.
            switch (category)
            {
                case 1:
                    return "mission_tab_main";
                case 2:
                    return "mission_tab_daily";
                case 3:
                    return "mission_tab_event";
                case 4:
                    return "mission_tab_beginner";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// アルバム帳のスタンプを押す処理
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator PlayStampAction()
        {
            // The stamp starts 13 times larger and shrinks to normal size, and the stamp sound
            // plays once the wait ends.
            AchievementStamp.transform.localScale = Vector3.one * 13;
            yield return PlayStamp(0.6f);
            SoundConfigure.Play(SeId.ID_00004_STAMP);
        }

        private System.Collections.IEnumerator PlayStamp(float time)
        {
            // Starts an ease-in-quart scale change to one, then waits the same number of seconds
            // passed as its duration.
            AchievementStamp.gameObject.ChangeScale(Vector3.one, time)
                .setEaseInQuart();
            yield return new WaitForSeconds(time);
        }

        public void Hide()
        {
            Destroy(this.gameObject);
        }
    }
}
