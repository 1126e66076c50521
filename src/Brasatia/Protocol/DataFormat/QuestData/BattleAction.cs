/*
 * Entry of BattleCommonBattle.action: int fields for side, type, attacker slot and skill, one
 * BattleActionCombination, and a list of BattleActionReceiver.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleAction
    {
		public int sequence;
		public int is_enemy;
		public int type;
		public int attacker_slot;
		public BattleActionCombination combination;
		public int skill_id;
		public List<BattleActionReceiver> receiver;
    }
}
