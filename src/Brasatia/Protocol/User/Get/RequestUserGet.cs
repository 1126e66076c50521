/*
 * Get request naming another user by a string user_id.
 */
using System;

namespace Brasatia.Protocol.User.Get
{
    [Serializable]
    public partial class RequestUserGet
    {
		public string user_id;
    }
}
