/*
 * Payloads for "/quest/": an empty request and a nested reply. main is a list of areas, each area
 * holds grades, each grade lists quests, and each quest lists numbered missions with an int
 * is_clear. daily holds one area's quests in the same quest and mission shape. latest names one
 * area, quest and grade, and party carries a UserParty list.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Quest
{
    [Serializable]
    public class RequestQuest
    {
    }

    /// <summary>
    /// Kept as a separate type from ResponseQuestDailyQuestMission, though the two have identical
    /// fields.
    /// </summary>
    [Serializable]
    public class ResponseQuestMainGradesQuestMission
    {
        public int number;
        public int is_clear;
    }

    [Serializable]
    public class ResponseQuestMainGradesQuest
    {
        public int quest_id;
        public int route_num;
        public List<ResponseQuestMainGradesQuestMission> mission;
    }

    [Serializable]
    public class ResponseQuestMainGrades
    {
        public int grade;
        public int progress;
        public List<ResponseQuestMainGradesQuest> quest;
    }

    [Serializable]
    public class ResponseQuestMain
    {
        public int area_id;
        public List<ResponseQuestMainGrades> grades;
    }

    [Serializable]
    public class ResponseQuestDailyQuestMission
    {
        public int number;
        public int is_clear;
    }

    [Serializable]
    public class ResponseQuestDailyQuest
    {
        public int quest_id;
        public int route_num;
        public List<ResponseQuestDailyQuestMission> mission;
    }

    [Serializable]
    public class ResponseQuestDaily
    {
        public int area_id;
        public List<ResponseQuestDailyQuest> quest;
    }

    [Serializable]
    public class ResponseQuestLatest
    {
        public int area_id;
        public int quest_id;
        public int grade;
    }

    [Serializable]
    public class ResponseQuest
    {
        /// <summary>
        /// A single mission's flag is reached as main[i].grades[j].quest[k].mission[m].is_clear.
        /// </summary>
        public List<ResponseQuestMain> main;
        public ResponseQuestDaily daily;
        public ResponseQuestLatest latest;
        public List<UserParty> party;
    }
}
