/*
 * Popup that lists the rewards for a set of user missions. Initialize stores the missions, creates
 * the close and cancel buttons from prefabs inside their holders, and then builds the list. Either
 * button destroys the popup and then calls the caller's callback. Rewards are looked up per
 * mission id through MissionData and flattened, so one element is created per reward entry.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Mission
{
    /// <summary>
    /// ミッション報酬受取ポップアップクラス
    /// </summary>
    public class GetRewardPopup : MonoBehaviour
    {
        #region SerializeField
        /// <summary>
        /// クローズボタンホルダー
        /// </summary>
        [SerializeField]
        RectTransform closeButtonHolder;

        /// <summary>
        /// やめておくボタンホルダー
        /// </summary>
        [SerializeField]
        RectTransform cancelButtonHolder;

        /// <summary>
        /// クローズボタンprefab
        /// </summary>
        [SerializeField]
        Button closeButtonPref;

        /// <summary>
        /// やめておくボタンprefab
        /// </summary>
        [SerializeField]
        Button cancelButtonPref;


        /// <summary>
        /// 報酬エレメントprefab
        /// </summary>
        [SerializeField]
        RewardElement rewardElementPref;


        /// <summary>
        /// 報酬エレメント生成場所
        /// </summary>
        [SerializeField]
        RectTransform content;
        #endregion


        /// <summary>
        /// 戻るボタン
        /// </summary>
        private Button closeButton;


        /// <summary>
        /// やめておくボタン
        /// </summary>
        private Button cancelButton;

        /// <summary>
        /// リストボタン
        /// </summary>
        private List<RewardElement> rewardElementList = new List<RewardElement>();

        /// <summary>
        /// 報酬リスト
        /// </summary>
        private List<MissionRewardMaster> rewardList = new List<MissionRewardMaster>();

        /// <summary>
        /// ミッションステータスリスト
        /// </summary>
        private List<UserMission> userMissionList;



        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="userMissionList">ミッションリスト</param>
        /// <param name="callback">コールバック</param>
        public void Initialize(List<UserMission> userMissionList, UnityAction callback)
        {
            this.userMissionList = userMissionList;
            // Input is blocked only while the buttons and elements are built, and both calls
            // happen inside this one synchronous method.
            SceneSystemManager.SetInputBlocking(true);

                    
            closeButton = Instantiate<Button>(closeButtonPref, closeButtonHolder);
            cancelButton = Instantiate<Button>(cancelButtonPref, cancelButtonHolder);
            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // Destroy takes effect at the end of the frame, so the callback still runs after Hide
            // within the same click.
            closeButton.onClick.AddListener(() =>
            {
                Hide();
                callback();
            });
            cancelButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Behaves the same as the close button, but plays the confirm sound instead of the
            // cancel sound.
            cancelButton.onClick.AddListener(() =>
            {
                Hide();
                callback();
            });
            


            



            ShowGetRewardList();

            SceneSystemManager.SetInputBlocking(false);
        }


        /// <summary>
        /// リワード一列表示処理
        /// </summary>
        private void ShowGetRewardList()
        {
            // Both lists are recreated on every call, so elements from an earlier call are no
            // longer tracked here.
            rewardList = new List<MissionRewardMaster>();
            rewardElementList = new List<RewardElement>();
            // For example, two missions with two rewards and one reward give nested lists of sizes
            // 2 and 1. These are flattened into three entries and three elements. A reward
            // attached to two missions appears twice.
            List<List<MissionRewardMaster>> missionRewardMasters = userMissionList
                .Select(a => MissionData.GetMissionReward(a.mission_id)).ToList();
            missionRewardMasters.ForEach(a =>
            {
                a.ForEach(each =>
                {
                    rewardList.Add(each);
                });
            });
            rewardList.ForEach(each =>
            {
                RewardElement element = GameObject.Instantiate<RewardElement>(rewardElementPref, content);
                element.Initialize(each);
                rewardElementList.Add(element);
            });
        }


        /// <summary>
        /// ポップアップを閉じる
        /// </summary>
        public void Hide()
        {
            // Destroys the whole popup object, including the buttons and reward elements created
            // under it.
            Destroy(gameObject);
        }
    }
}
