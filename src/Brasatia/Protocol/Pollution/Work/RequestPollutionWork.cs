/*
 * Lists consumables; each PollutionWork entry gives hotoke_id, consumable_id and quantity, the
 * same fields PartyRecovery uses in another order.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Pollution.Work
{
    [Serializable]
    public partial class RequestPollutionWork
    {
		public List<PollutionWork> consumables;
    }
    [Serializable]
    public partial class PollutionWork
    {
		public int hotoke_id;
		public int consumable_id;
		public int quantity;
    }
}
