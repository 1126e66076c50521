/*
 * One rarity level of a MandalaStatus, with an int is_open and its list of circles.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.MandalaData
{
    [Serializable]
    public partial class MandalaRarityBoard
    {
		public int rarity;
		public int is_open;
		public List<MandalaCircle> circles;
    }
}
