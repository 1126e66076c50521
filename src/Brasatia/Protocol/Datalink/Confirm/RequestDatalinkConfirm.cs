/*
 * Confirm request body; its fields match RequestDatalinkConnect name for name and type for type.
 */
using System;

namespace Brasatia.Protocol.Datalink.Confirm
{
    [Serializable]
    public partial class RequestDatalinkConfirm
    {
		public int type;
		public int t;
		public string key;
		public string id;
		public string pw;
    }
}
