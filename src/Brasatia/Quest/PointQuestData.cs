/*
 * Quest data for point quests built from one QuestMaster row. The constructor collects that
 * quest's missions ordered by number, and most overrides read straight from the master. Area,
 * grade and the special battle id are fixed at 0, the event name is empty, and GetItemList returns
 * null.
 */
using System.Collections.Generic;
using Brasatia.Common.Master;
using System.Linq;
using Brasatia.Quest.Point;
using CalbeTia;

namespace Brasatia.Quest
{
    public class PointQuestData : AbstractQuestData
    {
        QuestMaster masterData;
        public List<PointQuestMissionData> questMissionDataList;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointQuestData"/> class.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="routeNum">Route number.</param>
        public PointQuestData(QuestMaster value, int routeNum)
        {
            masterData = value;

            this.routeNum = routeNum;

            questMissionDataList = new List<PointQuestMissionData>();

            // Missions are matched by quest_id only; GetMaster works here because masterData was
            // set first.
            var missions = MasterDataManager.Data.QuestMission.FindAll(each => each.quest_id == GetMaster().quest_id).OrderBy(each => each.number);

            // questミッションの数だけ初期化
            foreach (var each in missions)
            {

                PointQuestMissionData d = new PointQuestMissionData();
                d.master = each;

                questMissionDataList.Add(d);

            }
        }

        public override bool IsAllMissionClear()
        {
            // With no missions the result is false, not true.
            return questMissionDataList.Count > 0 && questMissionDataList.All(each=>each.isClear);
        }

        public QuestMaster GetMaster()
        {
            return masterData;
        }



        // バトルシーンに送る特殊なクエストの管理用id
        // Point系クエストでは使われない
        public override int GuestHotokeID()
        {
            return 0;
        }
        public override int Difficulty()
        {
            return GetMaster().difficulty;
        }
        public override bool IsEvent()
        {
            return true;
        }
        public override int RouteMax()
        {
            return GetMaster().route_num;
        }
        public override int EnemyAttribute()
        {
            return GetMaster().enemy_attribute;
        }
        public override string QuestName()
        {
            return GetMaster().name;
        }
        public override int Pollution()
        {
            return GetMaster().pollution;
        }
        public override int AreaID()
        {
            return 0;
        }
        public override int Grade()
        {
            return 0;
        }
        public override int QuestID()
        {
            return GetMaster().quest_id;
        }
        public override QuestMaster.ItemList? GetItemList()
        {
            // Returns null, so callers must check HasValue before using .Value.
            return null;
        }

        // Pointクエストでは使われない
        public override string EventName()
        {
            return string.Empty;
        }

        public override List<PointQuestMissionData> GetQuestMissionData<PointQuestMissionData>()
        {
            // The type parameter shadows the PointQuestMissionData class; for any other type
            // argument the as cast returns null instead of throwing.
            return questMissionDataList as List<PointQuestMissionData>;
        }

    }
}
