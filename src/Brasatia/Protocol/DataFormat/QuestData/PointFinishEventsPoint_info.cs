/*
 * Point totals for PointFinishEvents: point_base and point_rank_bonus, both ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointFinishEventsPoint_info
    {
		public int point_base;
		public int point_rank_bonus;
    }
}
