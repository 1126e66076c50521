/*
 * RewardInfo's type, id and quantity, plus the point value tied to this reward.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class PointFinishEventsPoint_reward
    {
		public int object_type;
		public int object_id;
		public int object_quantity;
		public int point;
    }
}
