/*
 * Bundles the hotoke id, quest id and raw response of an active quest, along with a list of
 * character quest data.
 */
using Brasatia.Protocol.HotokeQuest;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Quest.Hotoke
{
    /// <summary>
    /// アクティブクエストの情報
    /// </summary>
    public class HotokeQuestActiveData
    {
        public HotokeQuestActiveData(int hotokeID, int questID, ResponseHotokequestActiveQuest response)
        {
            this.HotokeID = hotokeID;
            this.QuestID = questID;
            this.Data = response;
            CreateQuestDataList(response);
        }
        public int HotokeID { get; private set; }
        public int QuestID { get; private set; }
        public ResponseHotokequestActiveQuest Data { get; private set; }
        public List<CharacterQuestData> QuestList { get; private set; }

        /// <summary>
        /// The list always starts empty here, and the response is not read.
        /// </summary>
        private void CreateQuestDataList(ResponseHotokequestActiveQuest response)
        {
            this.QuestList = new List<CharacterQuestData>();
        }
    }
}
