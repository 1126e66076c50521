/*
 * One reward of object type, id and quantity; QuestReward lists these under normal and bonus.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Common
{
    [Serializable]
    public partial class RewardInfo
    {
		public int object_type;
		public int object_id;
		public int object_quantity;
    }
}
