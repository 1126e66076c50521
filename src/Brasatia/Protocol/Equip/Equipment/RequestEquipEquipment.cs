/*
 * Pairs a hotoke_id with the serial_id of an equip.
 */
using System;

namespace Brasatia.Protocol.Equip.Equipment
{
    [Serializable]
    public partial class RequestEquipEquipment
    {
		public int hotoke_id;
		public int serial_id;
    }
}
