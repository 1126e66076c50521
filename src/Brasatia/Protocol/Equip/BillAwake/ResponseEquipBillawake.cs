using System;

namespace Brasatia.Protocol.Equip.BillAwake
{
    [Serializable]
    public partial class ResponseEquipBillawake
    {
    }
}
