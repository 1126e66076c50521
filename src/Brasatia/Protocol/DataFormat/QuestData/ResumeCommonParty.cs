/*
 * Party on resume: its number, a string name and the leader slot.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class ResumeCommonParty
    {
		public int party_no;
		public string name;
		public int leader_slot;
    }
}
