/*
 * One combatant in a slot, used for both sides and for next_enemy: character id, hp and gauge with
 * their maxima, and a status list.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleMember
    {
		public int slot_id;
		public int character_id;
		public int hp;
		public int hp_max;
		public int gauge;
		public int gauge_max;
		public List<BattleMemberStatus> status;
    }
}
