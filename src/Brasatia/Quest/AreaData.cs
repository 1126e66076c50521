/*
 * Holds one quest area's per-grade quest lists, built from either a main-quest or a daily-quest
 * response, and derives the area's lock, open or clear status from them. A null response marks the
 * area locked and leaves the grade table unset. Daily responses are reshaped into the main-quest
 * response types so that both kinds share QuestGradeData.
 */
using System.Collections.Generic;
using System.Linq;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.Quest;

namespace Brasatia.Quest
{
    public class AreaData
    {
        public enum AreaProgressStatus
        {
            StatusLock,
            StatusOpen,
            StatusClear
        }

        public int AreaID { get; private set; }
        private Dictionary<int, QuestGradeData> areaQuest;
        private AreaMaster areaMaster;

        /// <summary>
        /// Set only by the constructors: true exactly when a response was given.
        /// </summary>
        private bool isOpen;

        public AreaData(int areaID, ResponseQuestMain value)
        {
            AreaID = areaID;
            isOpen = value != null;
            if (isOpen)
            {
                SetQuest(value.grades);
            }
        }

        /// <summary>
        /// A daily area gets a single NORMAL grade entry with progress 0, built from its daily
        /// quests converted one by one.
        /// </summary>
        public AreaData(int areaID, ResponseQuestDaily value)
        {
            AreaID = areaID;
            isOpen = value != null;

            if (isOpen)
            {
                var res = new ResponseQuestMainGrades();
                res.grade = (int) AbstractQuestData.QuestGrade.NORMAL;
                res.progress = 0;
                res.quest = value.quest.Select(each => ConvertMainQuestResponse(each)).ToList();

                areaQuest = new Dictionary<int, QuestGradeData>();
                areaQuest[(int) AbstractQuestData.QuestGrade.NORMAL] = new QuestGradeData(AreaID,
                    (int) AbstractQuestData.QuestGrade.NORMAL, res);
            }
        }

        /// <summary>
        /// Copies the quest ID, the route count and each mission's number and clear flag; the
        /// initializer sets no other fields.
        /// </summary>
        private ResponseQuestMainGradesQuest ConvertMainQuestResponse(ResponseQuestDailyQuest response)
        {
            var responseQuestMainGradesQuest = new ResponseQuestMainGradesQuest()
            {
                quest_id = response.quest_id,
                route_num = response.route_num,
                mission = response.mission.Select(each => new ResponseQuestMainGradesQuestMission()
                    {number = each.number, is_clear = each.is_clear}).ToList()
            };
            return responseQuestMainGradesQuest;
        }

        private void SetQuest(List<ResponseQuestMainGrades> res)
        {
            areaQuest = new Dictionary<int, QuestGradeData>();

            // Builds one entry per grade from 1 to the master's grade_max, and a grade missing
            // from the response gets null from Find; e.g. grade_max 3 with only grade 1 returned
            // gives two entries built from null.
            for (int grade = 1; grade <= GetMaster().grade_max; grade++)
            {
                areaQuest[grade] = new QuestGradeData(AreaID, grade, res.Find(each => each.grade == grade));
            }
        }

        /// <summary>
        /// Throws when the grade has no entry, and also for a locked area, whose table is null.
        /// </summary>
        public QuestGradeData GetGradeQuestList(int grade)
        {
            return areaQuest[grade];
        }

        //グレードごとのミッション判定
        public bool IsGradeQuestMissionClear(int grade)
        {
            // Unlike GetGradeQuestList, a locked area or a missing grade just yields false.
            return areaQuest != null && areaQuest.ContainsKey(grade) && areaQuest[grade].IsAllMissionClear();
        }

        public AreaMaster GetMaster()
        {
            // Cached after the first successful lookup; if no master row matches, Find returns
            // null and every later call searches again.
            if (areaMaster == null)
            {
                areaMaster = MasterDataManager.Data.QuestArea.Find(each => each.area_id == AreaID);
            }

            return areaMaster;
        }

        public AreaProgressStatus GetAreaStatus()
        {
            if (!isOpen)
            {
                return AreaProgressStatus.StatusLock;
            }

            // An area is clear when every NORMAL-grade quest is clear; All is true for an empty
            // list, so an open area with no NORMAL quests counts as clear.
            if (GetGradeQuestList((int) AbstractQuestData.QuestGrade.NORMAL).QuestList.All(each => each.IsClear()))
            {
                return AreaProgressStatus.StatusClear;
            }

            return AreaProgressStatus.StatusOpen;
        }
    }
}
