/*
 * Drives the experience and reward step of the battle result. Initialize, run as a coroutine,
 * prepares the rank, member and reward views from the ResultModel and wires the next button. Show
 * then binds the player, party and reward data so the views start displaying. The model must be
 * assigned before Initialize, since Initialize reads the quest finish response from it, and
 * baseTransform must be assigned before next is pressed. Pressing next reads the shared
 * QuestSallyData and either opens an event reward screen under baseTransform or returns to the
 * quest scene.
 */
using System;
using System.Collections;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /// <summary>
    /// リザルトの経験値・報酬の表示（MVHの次）。次へでイベント報酬画面かクエスト画面へ戻る
    /// </summary>
    public class ExpController : MonoBehaviour
    {
        public ResultRankView resultRankView;
        /// <summary>
        /// One view per party slot; Show pairs view i with resultPartyData[i], so views beyond the
        /// length of the party data are hidden.
        /// </summary>
        public ResultMemberView[] resultMemberViews;
        public ResultRewardView resultRewardView;
        public Button nextButton;
        /// <summary>
        /// These prefabs are instantiated under baseTransform by Next for event quests; the current
        /// event type decides which one is used.
        /// </summary>
        public EventQuestRewardView eventQuestRewardViewPref;
        public PointEventQuestRewardView pointEventQuestRewardViewPref;

        [NonSerialized]
        public ResultModel model;
        /// <summary>
        /// イベント報酬画面の親
        /// </summary>
        [NonSerialized]
        public Transform baseTransform;

        /// <summary>
        /// Initializes the sub views and binds the reward tracks; the animations wait for Show.
        /// </summary>
        public IEnumerator Initialize()
        {
            // The sub views are initialized one after another, each waiting for the previous one
            // to finish.
            yield return resultRankView.DoInitialize();
            foreach (var memberView in resultMemberViews)
            {
                yield return memberView.DoInitialize();
            }
            yield return resultRewardView.DoInitialize();
            // Reward and helper data from the quest finish response reach the reward view here,
            // before Show, so model must already hold responseQuestFinish.
            yield return resultRewardView.SetResponseData(model.responseQuestFinish.reward, model.responseQuestFinish.helper);

            // Take(1) lets the button trigger Next only once, so a second tap cannot open two
            // reward screens or change scene twice; the subscription ends with this component.
            nextButton.OnClickAsObservable().Take(1).Subscribe(_ => Next()).AddTo(this);
            nextButton.SetPlaySE(SeId.ID_00001_CONFIRM);
        }

        /// <summary>
        /// Party slots without a member (null) are hidden.
        /// </summary>
        public void Show()
        {
            resultRankView.Bind(model.resultPlayerData);
            for (int i = 0; i < resultMemberViews.Length; i++)
            {
                // Example: with three member views and a party of two, views 0 and 1 are bound and
                // view 2 is hidden; a null party array hides every view.
                if (model.resultPartyData != null && i < model.resultPartyData.Length && model.resultPartyData[i] != null)
                {
                    // Each Bind runs as its own coroutine on this component, so the members run in
                    // parallel and Show returns at once.
                    StartCoroutine(resultMemberViews[i].Bind(model.resultPartyData[i]));
                }
                else
                {
                    resultMemberViews[i].SetNotActive();
                }
            }
            resultRewardView.Show();
        }

        /// <summary>
        /// イベントクエストはイベント報酬画面（ポイント型は穢れイベント用、到達した報酬があるときだけ）、それ以外はクエスト画面へ戻る
        /// </summary>
        private void Next()
        {
            // QuestSallyData is a shared singleton; its isEvent flag and eventQuestData decide
            // which screen comes next.
            var sallyData = SingletonObject<QuestSallyData>.Instance;
            if (sallyData.isEvent && sallyData.eventQuestData != null)
            {
                var eventQuest = sallyData.eventQuestData.GetMaster();
                // Any event type other than pollution opens the normal event reward screen; for
                // pollution the point screen opens only when point_reward has entries, and
                // otherwise control falls through to the quest scene.
                if (EventMaster.GetCurrentEventType != HOTOKE_EVENT_TYPE.HOTOKE_EVENT_TYPE_POLLUTION)
                {
                    Instantiate(eventQuestRewardViewPref, baseTransform).Initialize(eventQuest, model.responseQuestFinish);
                    return;
                }
                // The point reward screen shows the rewards reached, from the first (it needs one).
                if (model.pointFinishEvents != null && model.pointFinishEvents.point_reward != null && model.pointFinishEvents.point_reward.Count > 0)
                {
                    Instantiate(pointEventQuestRewardViewPref, baseTransform).Initialize(eventQuest, model.responseQuestFinish, model.pointFinishEvents);
                    return;
                }
            }

            // The flag is set on the shared sally data before the scene change, so it is already
            // set when the quest scene loads.
            sallyData.isQuestReturn = true;
            SceneSystemManager.ChangeScene(SceneID.QUEST);
        }
    }
}
