/*
 * Targets one equip by serial_id together with one bill_id.
 */
using System;

namespace Brasatia.Protocol.Equip.BillAwake
{
    [Serializable]
    public partial class RequestEquipBillawake
    {
		public int serial_id;
		public int bill_id;
    }
}
