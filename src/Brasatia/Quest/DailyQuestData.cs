/*
 * Builds the quest list for one daily area and grade from master data, pairing each master quest
 * with its server response entry. The constructor stores AreaID and Grade before it builds
 * QuestList, so the filter in CreateQuestDataList sees both values; the response is held
 * separately through SetResponceData.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Quest;
using System.Collections.Generic;
using System.Linq;

namespace Brasatia.Quest
{
    /// <summary>
    /// デイリークエストのデータクラス
    /// </summary>
    public class DailyQuestData
    {
        /// <summary>
        /// サーバーとの通信レスポンスデータ
        /// </summary>
        public ResponseQuestDaily Response { get; private set; }
        /// <summary>
        /// エリアID
        /// </summary>
        public int AreaID { get; private set; }
        /// <summary>
        /// 難易度レート
        /// </summary>
        public int Grade { get; private set; }

        /// <summary>
        /// Quests whose master area_id and grade both match, in ascending quest_id order.
        /// </summary>
        public List<QuestData> QuestList { get;private set; }

        public DailyQuestData(int areaID,int grade)
        {
            AreaID = areaID;
            Grade = grade;
            CreateQuestDataList();
        }

        private void CreateQuestDataList()
        {
            QuestList = new List<QuestData>();

            //areaIDとgradeが同じものを取得
            List<QuestMaster> questList = MasterDataManager.Data.Quest.Where((each) => each.area_id == AreaID && each.grade == Grade)
                .ToList();

            //quest_idでソート
            List<QuestMaster> sourtQuest = questList.OrderBy(each => each.quest_id).ToList();

            //クエストを作成
            foreach (QuestMaster each in sourtQuest)
            {
                // Response entries are matched by quest_id; the second argument is null when
                // Response or its quest list is null, or when no entry matches.
                QuestData questData = new QuestData(each, (Response != null && Response.quest != null) ? Response.quest.Find((responseQuest) => responseQuest.quest_id == each.quest_id) : null);
                QuestList.Add(questData);
            }
        }

        public void SetResponceData(ResponseQuestDaily value)
        {
            this.Response = value;
        }
    }
}
