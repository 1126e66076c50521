/*
 * Splits combatants into player and enemy lists; shared by the battle, resume and sally data.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleMemberInfo
    {
		public List<BattleMember> player;
		public List<BattleMember> enemy;
    }
}
