/*
 * Holds one grade of one event: the server grade data, plus the event quest masters for that
 * event_id and grade, sorted by quest_id, each turned into an EventQuestData.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Event;
using System.Collections.Generic;
using System.Linq;

namespace Brasatia.Quest.Event
{

    public class EventQuestGradeData
    {
        public int EventID { get; private set; }
        public int Grade { get; private set; }
        public ResponseEventEventsGrades Data { get; private set; }

        /// <summary>
        /// Ordered by ascending quest_id; empty when no event quest master matches.
        /// </summary>
        public List<EventQuestData> QuestList { get; private set; }

        public EventQuestGradeData(int eventID, int grade, ResponseEventEventsGrades response)
        {
            EventID = eventID;
            Grade = grade;
            Data = response;
            CreateQuestDataList(response);
        }

        private void CreateQuestDataList(ResponseEventEventsGrades response)
        {
            QuestList = new List<EventQuestData>();

            //event_idとgradeが同じものを取得
            var questList = MasterDataManager.Data.EventQuest.Where((each) => each.event_id == EventID && each.grade == Grade)
                .ToList().OrderBy(each => each.quest_id).ToList();

            //クエストを作成
            foreach (QuestMaster quest in questList)
            {
                // Matched by quest_id; when the response, its quest list or a match is missing,
                // null is passed and that quest's status becomes close.
                EventQuestData questData = new EventQuestData(quest, (response != null && response.quest != null) ? response.quest.Find((responseQuest) => responseQuest.quest_id == quest.quest_id) : null);
                QuestList.Add(questData);
            }
        }

    }
}
