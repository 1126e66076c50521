/*
 * Battle part of BattleCommon: turn and wave counters, the action list, player and enemy members,
 * and the next_enemy members.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleCommonBattle
    {
		public int is_finish;
		public int turn_num;
		public int rest_wave;
		public List<BattleAction> action;
		public BattleMemberInfo member;
		public List<BattleMember> next_enemy;
    }
}
