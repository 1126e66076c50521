/*
 * Finish request body carrying a single int point.
 */
using System;

namespace Brasatia.Protocol.Quest.Finish
{
    [Serializable]
    public partial class RequestQuestFinish
    {
		public int point;
    }
}
