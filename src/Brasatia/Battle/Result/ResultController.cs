/*
 * Sets up the battle result screen. GetRequiredAssetBundles lists the bundles to preload: event
 * background art when an event quest of event type 1 is active, and one common character bundle
 * for each filled party slot. Initialize builds a ResultModel and waits for it to finish. It then
 * gives the model and the target transform to resultView and waits for the view's own
 * initialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using UnityEngine;

namespace Brasatia.Battle.Result
{
    public class ResultController : ControllerBase
    {
        public ResultView resultView;
        public ResultModel model;
        public Transform targetTransform;
        public Action onPushEnd;

        protected override string[] GetRequiredAssetBundles()
        {
            List<string> result = new List<string>();
            var eventQuest = SingletonObject<QuestSallyData>.Instance.eventQuestData;
            if (eventQuest != null && EventMaster.GetCurrentEventType == 1)
            {
                result.Add(AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(EventMaster.GetCurrentEventId, eventQuest.QuestID().ToString()));
                // Highest quest_id among event quests that share this quest's event_id. It is used
                // to detect that the current quest is the event's last one.
                var maxEventQuestID =
                    MasterDataManager.Data.EventQuest.Where(a => a.event_id == eventQuest.GetEventMaster().event_id)
                        .Max(a => a.quest_id);
                // hardcrowだった場合n-2も取得する
                if (eventQuest.QuestID() == maxEventQuestID)
                {
                    // The extra bundle key is the quest ID with "-2" appended, so quest 105 as the
                    // maximum requests backgrounds "105" and "105-2".
                    result.Add(AssetbundleID.QUEST_EVENT_EVENTBACKGROUND(EventMaster.GetCurrentEventId, string.Format(
                        "{0}-2",
                        eventQuest.QuestID())));
                }
            }

            // Null party entries are skipped, so empty slots add no bundle, and each filled slot
            // adds one CHARACTER_COMMON entry.
            result.AddRange(
                SingletonObject<QuestSallyData>.Instance.partyData.Where(a => a != null).Select(a =>
                        AssetbundleID.CHARACTER_COMMON(a.HotokeID))
                    .ToArray());

            return result.ToArray();
        }

        protected override void Release()
        {
        }

        protected override IEnumerator Initialize()
        {
            // The model is fully initialized before it is assigned, so the view gets populated
            // result data before its DoInitialize starts.
            model = new ResultModel();
            yield return StartCoroutine(model.initialize());
            resultView.resultModel = model;
            resultView.viewTransform = targetTransform;
            yield return StartCoroutine(resultView.DoInitialize());
        }
    }
}
