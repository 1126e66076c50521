/*
 * Login request body: int type, string id, pw and key, and a long t.
 */
using System;

namespace Brasatia.Protocol.Auth.Login
{
    [Serializable]
    public partial class RequestAuthLogin
    {
		public int type;
		public string id;
		public string pw;
		public string key;
		public long t;
    }
}
