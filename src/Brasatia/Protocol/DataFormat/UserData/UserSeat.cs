/*
 * One seat keyed by serial_id, with seat_id, is_protected and a created_at string.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserSeat
    {
		public int serial_id;
		public int seat_id;
		public int is_protected;
		public string created_at;
    }
}
