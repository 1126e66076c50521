/*
 * Recovery request listing consumables; each PartyRecovery entry gives a consumable_id, a
 * hotoke_id and a quantity.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Party.Recovery
{
    [Serializable]
    public partial class RequestPartyRecovery
    {
		public List<PartyRecovery> consumables;
    }
    [Serializable]
    public partial class PartyRecovery
    {
		public int consumable_id;
		public int hotoke_id;
		public int quantity;
    }
}
