/*
 * Set request body carrying one string password field.
 */
using System;

namespace Brasatia.Protocol.Datalink.Set
{
    [Serializable]
    public partial class RequestDatalinkSet
    {
		public string password;
    }
}
