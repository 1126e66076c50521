/*
 * Popup for one title mission. SetMissionData fills the title name, reward wording and three
 * condition lines from master data; for status 2 it also shows the title image and a reward button
 * that emits Result.GET_REWARD through OnNext. After the reward is claimed,
 * SetCompleteTitleMission switches to the reward view, copying the already filled image, name and
 * reward text, so it must follow SetMissionData. It also moves the close buttons into that view
 * and sets onResultDestory to true, which Initialize sets to false.
 */
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Profile;
using CalbeTia.Object;

namespace Brasatia.Profile
{
    public class TitleMissionSelectPopup : CommonPopup
    {
        public GameObject missionView;
        public Button rewardButton;
        public TitleImage titleImage;
        public Text titleNameText;
        public Text rewardText;
        public Text conditionText1;
        public Text conditionText2;
        public Text conditionText3;
        [SerializeField] TitleRewardView titleRewardView;
        public UserMission SelectMission { get; private set; }
        /// <summary>
        /// GET_REWARD is the result string passed to OnNext when rewardButton is clicked.
        /// </summary>
        public struct Result
        {
            public static readonly string GET_REWARD = "get_reward";
        }

        /// <summary>
        /// Serializable so its fields can be assigned in the inspector through the serialized
        /// titleRewardView field.
        /// </summary>
        [Serializable]
        private struct TitleRewardView
        {
            /// <summary>
            /// 称号獲得画面
            /// </summary>
            public GameObject root;
            /// <summary>
            /// 閉じるボタンホルダー
            /// </summary>
            public GameObject closeButtonHolder;
            /// <summary>
            /// 閉じるボタンスクウェアホルダー
            /// </summary>
            public GameObject closeButtonSquareHolder;
            /// <summary>
            /// 称号画像
            /// </summary>
            public TitleImage titleImage;
            /// <summary>
            /// 称号名
            /// </summary>
            public Text titleNameText;
            /// <summary>
            /// 報酬内容
            /// </summary>
            public Text rewardText;
        }

        public override void Initialize()
        {
            // Reset here and set to true only in SetCompleteTitleMission.
            onResultDestory = false;
            base.Initialize();
            titleRewardView.root.SetActive(false);
            // The reward button is optional; without it no GET_REWARD result can be raised from
            // this popup.
            if (rewardButton != null)
            {
                rewardButton.OnClickAsObservable().Subscribe(_ =>
                {
                    OnNext(Result.GET_REWARD);
                }).AddTo(this);
            }
        }

        public void SetMissionData(UserMission userMission, int titleID)
        {
            SelectMission = userMission;
            var mission = MasterDataManager.Data.Mission.Find(each => each.mission_id == userMission.mission_id);
            // The reward row whose object_type is not 10 is the one described in rewardText; a
            // mission with no such row leaves the text empty.
            var missionReward = MasterDataManager.Data.MissionReward.Find(each => each.mission_id == userMission.mission_id && each.object_type != 10);
            titleNameText.text = MasterDataManager.Data.Title.Find(each => each.title_id == titleID).name;
            // The text is the object name followed by the quantity and 個; for example, quantity 50
            // gives the name then "50個".
            rewardText.text = missionReward != null ? MasterData.GetObjectName(missionReward.object_id, missionReward.object_type) + missionReward.object_quantity + "個" : string.Empty;
            conditionText1.text = mission.description;
            conditionText2.text = mission.complete_string2;
            conditionText3.text = mission.complete_string3;
            // Status 2 shows the title and the reward button and shifts the square close button to
            // x -127. Other statuses load title id 0, hide the button and put the close button at
            // x 0, both at y -190.
            if (userMission.status == 2)
            {
                titleImage.titleID = titleID;
                titleImage.Load();
                rewardButton.gameObject.SetActive(true);
                closeSquareButtonHolder.transform.localPosition = new Vector3(-127, -190, 0);
            }
            else
            {
                titleImage.titleID = 0;
                titleImage.Load();
                rewardButton.gameObject.SetActive(false);
                closeSquareButtonHolder.transform.localPosition = new Vector3(0, -190, 0);
            }
        }

        public void SetCompleteTitleMission()
        {
            onResultDestory = true;
            titleRewardView.root.SetActive(true);
            // Copies from the mission view, so the values come from the last SetMissionData call.
            titleRewardView.titleImage.titleID = titleImage.titleID;
            titleRewardView.titleImage.Load();
            titleRewardView.titleNameText.text = titleNameText.text;
            titleRewardView.rewardText.text = rewardText.text;
            // With worldPositionStays false each button keeps its local position values, so it is
            // placed relative to its new holder.
            closeButton.transform.SetParent(titleRewardView.closeButtonHolder.transform, false);
            closeSquareButton.transform.SetParent(titleRewardView.closeButtonSquareHolder.transform, false);
            missionView.SetActive(false);
        }
    }

}
