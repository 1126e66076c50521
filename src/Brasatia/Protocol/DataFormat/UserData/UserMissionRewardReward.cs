/*
 * One mission reward: object type, id and quantity, a string object_data and a status.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserMissionRewardReward
    {
		public int object_type;
		public int object_id;
		public int object_quantity;
		public string object_data;
		public int status;
    }
}
