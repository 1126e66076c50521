/*
 * Targets one equip by serial_id with a materials list; each EquipBillgrow entry pairs a bill_id
 * with a quantity.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Equip.BillGrow
{
    [Serializable]
    public partial class RequestEquipBillgrow
    {
		public int serial_id;
		public List<EquipBillgrow> materials;
    }
    [Serializable]
    public partial class EquipBillgrow
    {
		public int bill_id;
		public int quantity;
    }
}
