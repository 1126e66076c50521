/*
 * User-create request body holding only a string name.
 */
using System;

namespace Brasatia.Protocol.User.UserCreate
{
    [Serializable]
    public partial class RequestUserCreate
    {
		public string name;
    }
}
