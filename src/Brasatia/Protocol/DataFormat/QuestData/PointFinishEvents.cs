/*
 * Groups point rewards with point info; each reward repeats RewardInfo's three fields and adds a
 * point.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointFinishEvents
    {
		public List<PointFinishEventsPoint_reward> point_reward;
		public PointFinishEventsPoint_info point_info;
    }
}
