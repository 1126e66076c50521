/*
 * Status entry on a BattleMember: an int type and an int turn.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleMemberStatus
    {
		public int type;
		public int turn;
    }
}
