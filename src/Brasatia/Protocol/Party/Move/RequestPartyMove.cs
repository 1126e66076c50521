/*
 * Names a source and a target, each by party id and slot id.
 */
using System;

namespace Brasatia.Protocol.Party.Move
{
    [Serializable]
    public partial class RequestPartyMove
    {
		public int source_party_id;
		public int source_slot_id;
		public int target_party_id;
		public int target_slot_id;
    }
}
