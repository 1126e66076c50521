/*
 * Proxy login request body: an Int64 timestamp and an int num.
 */
using System;

namespace Brasatia.Protocol.Proxy.Login
{
    [Serializable]
    public partial class RequestProxyLogin
    {
		public Int64 timestamp;
		public int num;
    }
}
