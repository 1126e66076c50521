/*
 * Commit request body holding a single string id.
 */
using System;

namespace Brasatia.Protocol.Dmm
{
    [Serializable]
    public partial class RequestDmmCommit
    {
		public string id;
    }
}
