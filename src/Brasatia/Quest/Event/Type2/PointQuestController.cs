/*
 * Drives the type-2 point event quest screen. Initialize waits for the view, wires the select
 * button to open the detail of the selected quest, and opens a detail at once when
 * EventQuestContinueData says to return to EVENTDETAIL; PointEventQuestRewardView's
 * ShowQuestEventDetail writes that data. Show passes event data on to the view.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Quest;
using UniRx;
using UnityEngine;


namespace Brasatia.Quest.Event.Type2
{
    public class PointQuestController : AbstractEventController
    {
        public PointQuestView view;


        protected override IEnumerator Initialize()
        {
            yield return view.DoInitialize();

            view.selectButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            view.selectButton.OnClickAsObservable().Subscribe(_ =>
            {
                ShowQuestDetailView(view.CurrentSelectEventQuestData());
            }).AddTo(this);
            
            // 初期表示でquest詳細が表示状態で始めたら
            if (SingletonObject<EventQuestContinueData>.Instance.backTarget == BACKSCENE.EVENTDETAIL) { 
                
                // The quest is found by event, grade and quest id; nextData's area_id plays no
                // part here.
                var nextData = SingletonObject<EventQuestContinueData>.Instance.nextData;
                // 前回のBack先がQuest詳細
                // 次のQuest詳細参算を起動
                ShowQuestDetailView(new EventQuestData(MasterDataManager.Data.EventQuest
            .Find(a=>a.event_id == nextData.event_id && a.grade == nextData.grade && a.quest_id == nextData.quest_id), 1));
            } 
        }

        private void ShowQuestDetailView(EventQuestData eventQuestData)
        {

            // Each call creates a new detail controller under questDetailHolder; the quest type
            // tab stays hidden until ReturnAction shows it again.
            questDetailController = GameObject.Instantiate<QuestDetailController>(questDetailPref, questDetailHolder.transform);
            questDetailController.model = model;
            var questTypeSelectTabObj = view.GetQuestTypeSelectTabObj();
            questTypeSelectTabObj.SetActive(false);
            questDetailController.ReturnAction += () =>
            {
                questTypeSelectTabObj.SetActive(true);
            };
            // The model is assigned first, then Initialize runs before SetUp.
            questDetailController.Initialize();
            questDetailController.SetUp(eventQuestData, isEvent: true);
        }

        public override void Show(EventData data)
        {
            view.SetEventData(data);
        }
    }
}
