/*
 * A consumable_id with its quantity, listed in ResponseUserData.consumables.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserConsumable
    {
		public int consumable_id;
		public int quantity;
    }
}
