/*
 * Entry of FinishCommonParty.titles linking a title_id and a hotoke_id with a score.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonPartyTitles
    {
		public int title_id;
		public int hotoke_id;
		public int score;
    }
}
