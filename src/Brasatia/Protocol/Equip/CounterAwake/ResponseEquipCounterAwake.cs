using System;

namespace Brasatia.Protocol.Equip.CounterAwake
{
    [Serializable]
    public partial class ResponseEquipCounterAwake
    {
    }
}
