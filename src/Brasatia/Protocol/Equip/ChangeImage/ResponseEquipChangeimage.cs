using System;

namespace Brasatia.Protocol.Equip.ChangeImage
{
    [Serializable]
    public partial class ResponseEquipChangeimage
    {
    }
}
