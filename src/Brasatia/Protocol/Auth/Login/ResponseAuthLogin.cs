/*
 * Login reply given to Protocol_AuthLogin callbacks; tutorial is an int and every other field is a
 * string.
 */
using System;

namespace Brasatia.Protocol.Auth.Login
{
    [Serializable]
    public partial class ResponseAuthLogin
    {
		public string user_id;
		public string password;
		public int tutorial;
		public string sid;
		public string key_essence;
		public string last_login_at;
    }
}
