/*
 * Holds point_base alone; the finish counterpart adds point_rank_bonus.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointResumeEventsPoint_info
    {
		public int point_base;
    }
}
