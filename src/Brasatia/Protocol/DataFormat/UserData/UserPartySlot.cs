/*
 * One party slot, mapping slot_id to the hotoke_id placed there.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserPartySlot
    {
		public int slot_id;
		public int hotoke_id;
    }
}
