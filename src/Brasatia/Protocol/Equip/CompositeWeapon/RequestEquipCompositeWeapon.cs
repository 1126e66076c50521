/*
 * Lists equips by serial_id, each wrapped in an EquipCompositeWeapon object rather than given as a
 * bare int.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.Equip.CompositeWeapon
{
    [Serializable]
    public partial class RequestEquipCompositeWeapon
    {
		public List<EquipCompositeWeapon> equip_serials;
    }
    [Serializable]
    public partial class EquipCompositeWeapon
    {
		public int serial_id;
    }
}
