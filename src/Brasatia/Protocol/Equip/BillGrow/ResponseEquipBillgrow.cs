using System;

namespace Brasatia.Protocol.Equip.BillGrow
{
    [Serializable]
    public partial class ResponseEquipBillgrow
    {
    }
}
