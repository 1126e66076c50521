/*
 * Validate request body carrying one string name.
 */
using System;

namespace Brasatia.Protocol.User.ValidateName
{
    [Serializable]
    public partial class RequestUserValidatename
    {
		public string name;
    }
}
