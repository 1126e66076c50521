/*
 * Wraps one quest master row for a character quest and builds its mission list from the mission
 * master, keeping rows with this row's hotoke_id and quest_id, sorted by number. One constructor
 * takes a route number and leaves every mission uncleared. The other takes the server's
 * active-quest response, fixes the route at 1, marks the quest open and copies each mission's
 * clear flag. Most overrides read the master row, while guest id, pollution, area, grade, item
 * list and event name return fixed empty values.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using System.Linq;
using CalbeTia.Manager;
using CalbeTia;
using System;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.HotokeQuest;
using Brasatia.Quest.Hotoke;

namespace Brasatia.Quest
{
    /// <summary>ご依頼ダンジョン情報クラス</summary>
    public class CharacterQuestData : AbstractQuestData
    {
        private Brasatia.Common.Master.QuestMaster masterData;
        private Brasatia.Common.Master.HotokeFocusMaster focusMaster;
        public List<HotokeQuestMissionData> questMissionDataList;

        public Brasatia.Common.Master.HotokeFocusMaster FocusMaster { get { return focusMaster; } }

        public CharacterQuestData(Brasatia.Common.Master.QuestMaster value, int routeNum)
        {
            this.masterData = value;
            this.routeNum = routeNum;
            // Looks up the focus row by hotoke_id, and Find yields null when none exists. The
            // response-based constructor never sets this field, so FocusMaster can be null.
            focusMaster = MasterDataManager.Data.HotokeFocus.Find(each => each.hotoke_id == masterData.hotoke_id);
            questMissionDataList = new List<HotokeQuestMissionData>();

            // NOTE: ここがクエストミッション重要
            var list = MasterDataManager.Data.HotokeQuestMission.FindAll(each => each.hotoke_id == GetMaster().hotoke_id && each.quest_id == GetMaster().quest_id).OrderBy(each => each.number);
            // Missions are added in ascending number order, so list position follows mission
            // number, and isClear keeps its default of false here.
            foreach (var questMaster in list)
            {
                HotokeQuestMissionData data = new HotokeQuestMissionData();
                data.master = questMaster;
                questMissionDataList.Add(data);
            }
        }

        public CharacterQuestData(Brasatia.Common.Master.QuestMaster value, ResponseHotokequestActiveQuest quest)
        {
            this.masterData = value;
            routeNum = 1;
            this.clearStatus = ClearStatus.open;
            questMissionDataList = new List<HotokeQuestMissionData>();
            // NOTE: ここがクエストミッション重要
            var list = MasterDataManager.Data.HotokeQuestMission.FindAll(each => each.hotoke_id == GetMaster().hotoke_id && each.quest_id == GetMaster().quest_id).OrderBy(each => each.number);
            foreach (var questMaster in list)
            {
                Hotoke.HotokeQuestMissionData data = new HotokeQuestMissionData();
                data.master = questMaster;
                // Pairs each master mission with the response entry of the same number and counts
                // is_clear equal to 1 as cleared. Every master number must have an entry in
                // quest.mission, since Find returns null otherwise.
                data.isClear = quest.mission.Find(each => each.number == questMaster.number).is_clear == 1;
                questMissionDataList.Add(data);
            }
        }

        public override int GuestHotokeID()
        {
            return 0;
        }

        public override bool IsAllMissionClear()
        {
            // An empty mission list counts as not all clear: zero missions gives false, while
            // three cleared missions give true.
            return questMissionDataList.Count > 0 && questMissionDataList.All(each => each.isClear);
        }


        //バッファの仕組みがあるなら仕込ませてもいいかもしれません。
        public bool IsPlayQuest()
        {
            var now = CalbeTia.Object.SingletonMonoBehaviour<TimeSystemManager>.Instance.Now;
            // Reads the focus window on each call instead of using the cached focusMaster, and a
            // missing row means the quest can't be played.
            var data = MasterDataManager.Data.HotokeFocus.Find(each => each.hotoke_id == GetMaster().hotoke_id);
            if (data == null) return false;
            DateTime startDateTime = DateTime.Parse(data.start_at);
            DateTime endDateTime = DateTime.Parse(data.end_at);
            // Both bounds are inclusive, so a now equal to start_at or end_at still counts as
            // inside the window.
            return (startDateTime <= now) && (endDateTime >= now);
        }

        public QuestMaster GetMaster()
        {
            return masterData;
        }

        public override int Difficulty()
        {
            return GetMaster().difficulty;
        }

        public override bool IsEvent()
        {
            return false;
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

        public string QuestDescription()
        {
            return GetMaster().description;
        }

        public override int Pollution()
        {
            return 0;
        }

        public override int AreaID()
        {
            return 0;
        }

        public override int QuestID()
        {
            return GetMaster().quest_id;
        }

        public override int Grade()
        {
            return 0;
        }

        public override QuestMaster.ItemList? GetItemList()
        {
            return null;
        }

        public override string EventName()
        {
            return string.Empty;
        }

        public override List<T2> GetQuestMissionData<T2>()
        {
            // The as cast works only when T2 is HotokeQuestMissionData; any other type gives null,
            // not an exception.
            return questMissionDataList as List<T2>;
        }
    }
}
