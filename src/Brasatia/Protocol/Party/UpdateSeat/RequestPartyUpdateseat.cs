/*
 * For one hotoke_id, names a current_serial_id and a changed_serial_id.
 */
using System;

namespace Brasatia.Protocol.Party.UpdateSeat
{
    [Serializable]
    public partial class RequestPartyUpdateseat
    {
		public int hotoke_id;
		public int current_serial_id;
		public int changed_serial_id;
    }
}
