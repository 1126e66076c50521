using System;

namespace Brasatia.Protocol.Equip.CompositeWeapon
{
    [Serializable]
    public partial class ResponseEquipCompositeWeapon
    {
    }
}
