/*
 * Event quest entry built on AbstractQuestData that answers the shared quest queries from its
 * QuestMaster. Values with no event counterpart are fixed: AreaID is 0, IsEvent and
 * IsAllMissionClear are true, and mission data is an empty list. EventName and GetEventMaster look
 * up the event master by the quest master's event_id.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Event;
using Brasatia.Protocol.Quest;
using System.Collections.Generic;

namespace Brasatia.Quest.Event
{
    public class EventQuestData : AbstractQuestData
    {
	    private QuestMaster master;

        /// <summary>
        /// 未クリア用
        /// </summary>
        /// <param name="value"></param>
        public EventQuestData(QuestMaster value,int routeNum)
        {
            // This constructor sets no clearStatus, so whatever the base class holds is kept;
            // EventType1Controller builds one with routeNum 1 when it reopens a quest's detail.
            master = value;
            this.routeNum = routeNum;
        }

	    /// <summary>
	    /// A null response gives close and routeNum 0. Otherwise the status is clear when the
	    /// response route_num equals the master's, and open when it does not, as a main quest's
	    /// (QuestData). Example: master 3, response 2 gives open.
	    /// </summary>
	    public EventQuestData( QuestMaster value,ResponseEventEventsGradesQuest response)
        {
            master = value;
            this.routeNum = response == null ? 0 : response.route_num;

            if (response != null)
            {
                clearStatus = (master.route_num == response.route_num) ? ClearStatus.clear : ClearStatus.open;
            }
            else
            {
                clearStatus = ClearStatus.close;
            }
        }

	    public QuestMaster GetMaster()
	    {
		    return master;
	    }

        public EventMaster GetEventMaster()
        {
            return MasterDataManager.Data.Event.Find(a => a.event_id == GetMaster().event_id);
        }

        public override bool IsEvent()
        {
            return true;
        }

        /// <summary>
        /// The master's route count, which the response constructor compares with the reached
        /// route_num to choose clear or open.
        /// </summary>
        public override int RouteMax()
        {
            return master.route_num;
        }

        public override int Pollution()
        {
            return master.pollution;
        }

        public override int EnemyAttribute()
        {
            return master.enemy_attribute;
        }

        public override int GuestHotokeID()
        {
            return master.guest_id;
        }

        public override int Difficulty()
        {
            return master.difficulty;
        }

        public override string QuestName()
        {
            return master.name;
        }

        public override string EventName()
        {
            // Same lookup as GetEventMaster, returning only the name.
            return MasterDataManager.Data.Event.Find(a => a.event_id == GetMaster().event_id).name;
        }
        public override bool IsAllMissionClear()
        {
            return true;
        }

        /// <summary>
        /// Event quests belong to no area; EventQuestRewardView also uses area_id 0 for them.
        /// </summary>
        public override int AreaID()
        {
            return 0;
        }

        public override int QuestID()
        {
            return master.quest_id;
        }

        public override int Grade()
        {
            return master.grade;
        }

        public override QuestMaster.ItemList? GetItemList()
        {
            return master.GetItemList;
        }

        public override List<T2> GetQuestMissionData<T2>()
        {
            // A new empty list on each call.
            return new List<T2>();
        }
    }

}
