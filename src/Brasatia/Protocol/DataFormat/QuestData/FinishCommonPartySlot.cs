/*
 * Progress for one party slot: its hotoke_id, get_exp and up_level alongside level and exp, plus
 * pollution and pollution_max.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonPartySlot
    {
		public int slot_id;
		public int hotoke_id;
		public int get_exp;
		public int up_level;
		public int level;
		public int exp;
		public int pollution;
		public int pollution_max;
    }
}
