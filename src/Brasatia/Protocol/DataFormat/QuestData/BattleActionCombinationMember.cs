/*
 * One member of a BattleActionCombination, identified only by hotoke_id.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleActionCombinationMember
    {
		public int hotoke_id;
    }
}
