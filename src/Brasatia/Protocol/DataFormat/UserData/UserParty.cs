/*
 * Party with id, string name, icon and leader_slot, plus its slots, each mapping a slot_id to a
 * hotoke_id.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserParty
    {
		public int party_id;
		public string name;
		public int icon;
		public int leader_slot;
		public List<UserPartySlot> slot;
    }
}
