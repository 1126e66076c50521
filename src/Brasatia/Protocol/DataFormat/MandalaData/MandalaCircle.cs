/*
 * Entry in MandalaRarityBoard.circles: a circle_step and its square_ids array.
 */
using System;

namespace Brasatia.Protocol.DataFormat.MandalaData
{
    [Serializable]
    public partial class MandalaCircle
    {
		public int circle_step;
		public int[] square_ids;
    }
}
