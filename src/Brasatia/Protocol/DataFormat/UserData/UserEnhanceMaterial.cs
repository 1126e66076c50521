/*
 * A material_id with its quantity, listed in ResponseUserData.enhance_materials.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserEnhanceMaterial
    {
		public int material_id;
		public int quantity;
    }
}
