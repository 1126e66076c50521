/*
 * Pairs battle state with quest state, each part with its own is_finish; ForwardCommon.encount
 * carries one.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleCommon
    {
		public BattleCommonBattle battle;
		public BattleCommonQuest quest;
    }
}
