using System;

namespace Brasatia.Protocol.Equip.Equipment
{
    [Serializable]
    public partial class ResponseEquipEquipment
    {
    }
}
