/*
 * One to-side entry, keyed by to_id: object fields, a string object_data, in_mailbox and its own
 * status.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Shop
{
    [Serializable]
    public partial class ShopExchangeResultTo
    {
		public int to_id;
		public int object_type;
		public int object_id;
		public int object_quantity;
		public string object_data;
		public int in_mailbox;
		public int status;
    }
}
