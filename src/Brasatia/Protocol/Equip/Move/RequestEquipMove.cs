/*
 * Names a target and a source, each by party id, equip slot and serial id.
 */
using System;

namespace Brasatia.Protocol.Equip.Move
{
    [Serializable]
    public partial class RequestEquipMove
    {
		public int target_party_id;
		public int target_equip_slot;
		public int target_serial_id;
		public int source_party_id;
		public int source_equip_slot;
		public int source_serial_id;
    }
}
