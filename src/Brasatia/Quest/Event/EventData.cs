/*
 * Wraps one event's server response and splits it into per-grade quest data. The constructor
 * stores Data before SetQuest runs, because the loop bound grade_max comes from GetMaster, which
 * looks up the event master by Data.event_id and caches it.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Event;
using System.Collections.Generic;
using System.Linq;

namespace Brasatia.Quest.Event
{
    /// <summary>
    /// イベントのデータクラス
    /// </summary>
    public class EventData
    {
        public enum EventType
        {
            Tower = 1,
            Point = 2,
        }

        private EventMaster master;
        private Dictionary<int, EventQuestGradeData> eventQuest;

        public Dictionary<int, EventQuestGradeData> EventQuest
        {
            get { return eventQuest; }
        }

        public int EventID { get; private set; }
        public ResponseEventEvents Data { get; private set; }

        public EventData(int eventID, ResponseEventEvents data)
        {
            EventID = eventID;
            Data = data;
            SetQuest(Data.grades);
        }

        private void SetQuest(List<ResponseEventEventsGrades> res)
        {
            eventQuest = new Dictionary<int, EventQuestGradeData>();

            //難易度ごとにクエストを作成
            for (int grade = 1; grade <= GetMaster().grade_max; grade++)
            {
                // Keys run from 1 to grade_max, so grade_max 3 gives keys 1, 2 and 3; a grade
                // absent from the response gets null from Find.
                eventQuest[grade] = new EventQuestGradeData(EventID, grade, res.Find(each => each.grade == grade));
            }
        }

        public EventQuestGradeData GetGradeQuest(int grade)
        {
            // A grade outside the built keys throws KeyNotFoundException.
            return eventQuest[grade];
        }

        public int GetCurrentQuestID(int targetGrade)
        {
            // Highest quest_id among the response quests listed for that grade.
            return eventQuest[targetGrade].Data.quest.Max(a => a.quest_id);
        }

        public EventMaster GetMaster()
        {
            if (master == null)
            {
                master = MasterDataManager.Data.Event.Find(each => each.event_id == Data.event_id);
            }
            return master;
        }
    }
}
