/*
 * Forward request naming one square by square_id.
 */
using System;

namespace Brasatia.Protocol.Quest.Forward
{
    [Serializable]
    public partial class RequestQuestForward
    {
		public int square_id;
    }
}
