using System;

namespace Brasatia.Protocol.Equip.Move
{
    [Serializable]
    public partial class ResponseEquipMove
    {
    }
}
