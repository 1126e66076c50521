/*
 * Quest position carried by ResponseQuestResume: event, area, grade, quest, route and square ids,
 * plus resume_status, guest_id, and party and battle parts.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class ResumeCommon
    {
		public int event_id;
		public int hotoke_id;
		public int area_id;
		public int grade;
		public int quest_id;
		public int route_id;
		public int square_id;
		public int resume_status;
		public int guest_id;
		public ResumeCommonParty party;
		public ResumeCommonBattle battle;
    }
}
