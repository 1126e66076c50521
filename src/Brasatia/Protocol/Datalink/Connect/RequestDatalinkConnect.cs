/*
 * Connect request body: int type and t, plus string key, id and pw.
 */
using System;

namespace Brasatia.Protocol.Datalink.Connect
{
    [Serializable]
    public partial class RequestDatalinkConnect
    {
		public int type;
		public int t;
		public string key;
		public string id;
		public string pw;
    }
}
