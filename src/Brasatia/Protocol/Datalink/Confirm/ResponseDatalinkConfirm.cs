/*
 * Confirm reply: a string name and an int level.
 */
using System;

namespace Brasatia.Protocol.Datalink.Confirm
{
    [Serializable]
    public partial class ResponseDatalinkConfirm
    {
		public string name;
		public int level;
    }
}
