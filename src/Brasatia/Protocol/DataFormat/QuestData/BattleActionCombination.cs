/*
 * Combination part of a BattleAction: a special_id plus its member list, each member a hotoke_id.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleActionCombination
    {
		public int special_id;
		public List<BattleActionCombinationMember> member;
    }
}
