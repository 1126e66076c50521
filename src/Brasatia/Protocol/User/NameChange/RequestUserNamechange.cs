/*
 * Name-change request body with a single string name.
 */
using System;

namespace Brasatia.Protocol.User.NameChange
{
    [Serializable]
    public partial class RequestUserNamechange
    {
		public string name;
    }
}
