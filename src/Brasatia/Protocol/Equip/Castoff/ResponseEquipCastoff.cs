using System;

namespace Brasatia.Protocol.Equip.Castoff
{
    [Serializable]
    public partial class ResponseEquipCastoff
    {
    }
}
