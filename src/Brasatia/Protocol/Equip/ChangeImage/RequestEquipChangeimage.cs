/*
 * Change-image request body naming one equip by serial_id.
 */
using System;

namespace Brasatia.Protocol.Equip.ChangeImage
{
    [Serializable]
    public partial class RequestEquipChangeimage
    {
		public int serial_id;
    }
}
