/*
 * Controller for type 1 events. Once the view is initialized, the select button opens a quest
 * detail for the quest chosen in the view, and Show hands event data to the view.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common.Master;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest.Event.Type1
{
    /// <summary>
    /// Type1:機兵ガチャイベント用の処理
    /// </summary>
    public class EventType1Controller : AbstractEventController
    {
        public EventType1View view;

        protected override IEnumerator Initialize()
        {
            yield return view.DoInitialize();
            view.selectButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // AddTo ties the subscription's lifetime to this component.
            view.selectButton.OnClickAsObservable().Subscribe((_) => { ShowQuestDetailView(view.CurrentSelectEventQuestData()); }).AddTo(this);

            // EventQuestRewardView leaves EVENTDETAIL unless the event's last quest was cleared,
            // so the detail of the stored next quest reopens at once, built with routeNum 1.
            if (SingletonObject<EventQuestContinueData>.Instance.backTarget == BACKSCENE.EVENTDETAIL)
            {
                NextQuestData nextData = SingletonObject<EventQuestContinueData>.Instance.nextData;
                ShowQuestDetailView(new EventQuestData(MasterDataManager.Data.EventQuest.Find(a => 
                    a.event_id == nextData.event_id && a.grade == nextData.grade && a.quest_id == nextData.quest_id),1));
            }
        }

        private void ShowQuestDetailView(EventQuestData eventQuestData)
        {
            // Each call instantiates a new detail under the holder; model is assigned before
            // Initialize and SetUp.
            questDetailController = Instantiate(questDetailPref, questDetailHolder.transform);
            questDetailController.model = model;
            questDetailController.Initialize();
            questDetailController.SetUp(eventQuestData, true);
        }

        public override void Show(EventData data)
        {
            view.SetEventData(data, 0);
        }
    }
}
