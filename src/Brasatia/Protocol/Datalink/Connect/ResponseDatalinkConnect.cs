/*
 * Connect reply with platform_id and password, both strings.
 */
using System;

namespace Brasatia.Protocol.Datalink.Connect
{
    [Serializable]
    public partial class ResponseDatalinkConnect
    {
		public string platform_id;
		public string password;
    }
}
