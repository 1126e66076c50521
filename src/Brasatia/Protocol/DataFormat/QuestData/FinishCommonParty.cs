/*
 * Party section of FinishCommon: party_no, mvh_hotoke_id and mvh_score, a list of title scores,
 * and a list of slot progress.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonParty
    {
		public int party_no;
		public int mvh_hotoke_id;
		public int mvh_score;
		public List<FinishCommonPartyTitles> titles;
		public List<FinishCommonPartySlot> slot;
    }
}
