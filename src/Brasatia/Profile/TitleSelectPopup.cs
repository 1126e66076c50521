/*
 * Shows one title in a popup with three panels, one visible at a time. SetMissionData fills the
 * setting panel for a mission entry. SetRemoveMissionData fills the remove panel for an equipped
 * title. SetCompleteTitleSelect switches to the completion panel. Both fill methods look up the
 * mission, its non-title reward and the title name in master data. Button clicks become result
 * strings through OnNext, and the owning controller acts on them. TitleID is set by whichever fill
 * method ran, and SetCompleteTitleSelect and the controller read it back later.
 */
using UnityEngine;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using UnityEngine.UI;

namespace Brasatia.Profile
{
    public class TitleSelectPopup : CommonPopup
    {
        /// <summary>
        /// Result strings passed to OnNext; the controller compares them by string value alongside
        /// CommonPopup.Result.CLOSE.
        /// </summary>
        public struct Result
        {
            public static readonly string SELECT_MAINTITLE = "select_maintitle";
            public static readonly string SELECT_SUBTITLE = "select_subtitle";
            public static readonly string GET_REWARD = "get_reward";
            public static readonly string REMOVE_TITLE = "remove";
        }

        [System.Serializable]
        struct TitleRemoveView
        {
            public GameObject root;
            public Text rewardText;
            public TitleImage titleImage;
            public Text titleNameText;
            public Text conditionText1;
            public Text conditionText2;
            public Text conditionText3;
            public Button removeButton;
            public GameObject closeButtonHolder;
        }

        [SerializeField]
        TitleRemoveView titleRemoveView;

        public GameObject titleSettingView;
        public GameObject titleSettingCompleteView;

        public GameObject closeButtonHolder2;
        public GameObject closeSquareButtonHolder2;

        public Button rewardButton;
        public TitleImage titleImage;
        public Text titleNameText;
        public Text titleNameText2;
        public Text rewardText;
        public Text conditionText1;
        public Text conditionText2;
        public Text conditionText3;

        public Button mainTitleButton;
        public Button subTitleButton;

        /// <summary>
        /// Only SetMissionData assigns this, so a fresh popup filled by SetRemoveMissionData keeps
        /// it null; ReceiveProfileTitleProtocol in the controller uses that to tell the equip flow
        /// from the remove flow.
        /// </summary>
        public UserMission SelectMission { get; private set; }
        public int TitleID { get; private set; }

        public override void Initialize()
        {
            // Cleared before base.Initialize runs; the controller destroys this popup itself on
            // CLOSE or after a title request.
            onResultDestory = false;
            base.Initialize();

            // Each button is optional in the prefab, so a missing one is skipped rather than
            // subscribed; AddTo ties each subscription to this component's lifetime.
            if (rewardButton != null)
            {
                rewardButton.OnClickAsObservable().Subscribe((_) =>
                {
                    OnNext(Result.GET_REWARD);
                }).AddTo(this);
            }

            if (mainTitleButton != null)
            {
                mainTitleButton.OnClickAsObservable().Subscribe((_) =>
                {
                    OnNext(Result.SELECT_MAINTITLE);
                }).AddTo(this);
            }

            if (subTitleButton != null)
            {
                subTitleButton.OnClickAsObservable().Subscribe((_) =>
                {
                    OnNext(Result.SELECT_SUBTITLE);
                }).AddTo(this);
            }

            if (titleRemoveView.removeButton != null)
            {
                titleRemoveView.removeButton.OnClickAsObservable().Subscribe((_) =>
                {
                    OnNext(Result.REMOVE_TITLE);
                }).AddTo(this);
            }
        }

        public void SetMissionData(UserMission userMission, int titleID)
        {
            // After this call only the setting panel is visible, whatever was shown before.
            titleSettingView.SetActive(true);
            titleSettingCompleteView.SetActive(false);
            titleRemoveView.root.SetActive(false);

            SelectMission = userMission;
            TitleID = titleID;

            titleImage.titleID = TitleID;
            titleImage.Load();

            var missionMaster = MasterDataManager.Data.Mission.Find((each) =>
            {
                return each.mission_id == userMission.mission_id;
            });
            // Rows with object_type 10 are the ones matched against a title id in
            // SetRemoveMissionData, so excluding them leaves the mission's other reward to
            // display.
            var reward = MasterDataManager.Data.MissionReward.Find((each) =>
            {
                return each.mission_id == userMission.mission_id && each.object_type != 10;
            });

            // Requires a Title row for titleID and a Mission row for this mission, because the
            // results are dereferenced without a null check.
            titleNameText.text = MasterDataManager.Data.Title.Find((each) =>
            {
                return each.title_id == titleID;
            }).name;
            // Reward name, then quantity, then the 個 suffix, so a quantity of 3 gives the name
            // followed by 3個; with no matching reward the text is empty.
            rewardText.text = reward != null ? MasterData.GetObjectName(reward.object_id, reward.object_type) + reward.object_quantity + "個" : string.Empty;
            conditionText1.text = missionMaster.description;
            conditionText2.text = missionMaster.complete_string2;
            conditionText3.text = missionMaster.complete_string3;
        }

        public void SetRemoveMissionData(int titleID)
        {
            titleSettingView.SetActive(false);
            titleSettingCompleteView.SetActive(false);
            titleRemoveView.root.SetActive(true);

            TitleID = titleID;

            titleRemoveView.titleImage.titleID = titleID;
            titleRemoveView.titleImage.Load();

            // Works backwards from the title: finds the mission whose object_type 10 reward has
            // this title id, then uses that mission id for the description and the other reward,
            // as SetMissionData does.
            int missionID = MasterDataManager.Data.MissionReward.Find((each) =>
            {
                return each.object_type == 10 && each.object_id == titleID;
            }).mission_id;
            var missionMaster = MasterDataManager.Data.Mission.Find((each) =>
            {
                return each.mission_id == missionID;
            });
            var reward = MasterDataManager.Data.MissionReward.Find((each) =>
            {
                return each.mission_id == missionID && each.object_type != 10;
            });

            titleRemoveView.titleNameText.text = MasterDataManager.Data.Title.Find((each) =>
            {
                return each.title_id == titleID;
            }).name;
            titleRemoveView.rewardText.text = reward != null ? MasterData.GetObjectName(reward.object_id, reward.object_type) + reward.object_quantity + "個" : string.Empty;
            titleRemoveView.conditionText1.text = missionMaster.description;
            titleRemoveView.conditionText2.text = missionMaster.complete_string2;
            titleRemoveView.conditionText3.text = missionMaster.complete_string3;

            // Moves the shared close button into the remove panel's holder so it appears there.
            closeButton.gameObject.transform.SetParent(titleRemoveView.closeButtonHolder.transform);
        }

        public void SetCompleteTitleSelect()
        {
            // Passing false keeps each button's local position and scale inside its new holder
            // instead of preserving its world placement.
            closeButton.transform.SetParent(closeButtonHolder2.transform, false);
            closeSquareButton.transform.SetParent(closeSquareButtonHolder2.transform, false);

            titleSettingView.SetActive(false);
            titleSettingCompleteView.SetActive(true);

            // Uses the TitleID stored by an earlier fill call, so one of them must run first.
            string titleName = MasterDataManager.Data.Title.Find((each) =>
            {
                return each.title_id == TitleID;
            }).name;
            titleNameText2.text = "称号「" + titleName + "」を";
        }
    }
}
