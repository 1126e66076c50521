/*
 * A furniture_id with its quantity, an int is_protected and a created_at string.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserFurniture
    {
		public int furniture_id;
		public int quantity;
		public int is_protected;
		public string created_at;
    }
}
