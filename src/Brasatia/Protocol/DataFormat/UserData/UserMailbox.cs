/*
 * Mailbox item keyed by serial_id. Object type, id, quantity and reason are ints, while from_name,
 * object_data and three time fields are strings.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserMailbox
    {
		public int serial_id;
		public int object_type;
		public int object_id;
		public int quantity;
		public string from_name;
		public string object_data;
		public int reason;
		public string created_at;
		public string received_at;
		public string expire_at;
    }
}
