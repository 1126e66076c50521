/*
 * One target of a BattleAction: side, target slot, skill type, hit and value, all ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleActionReceiver
    {
		public int is_enemy;
		public int target_slot;
		public int skill_type;
		public int hit;
		public int value;
    }
}
