/*
 * Name request body with a single string name.
 */
using System;

namespace Brasatia.Protocol.User.Name
{
    [Serializable]
    public partial class RequestUserName
    {
		public string name;
    }
}
