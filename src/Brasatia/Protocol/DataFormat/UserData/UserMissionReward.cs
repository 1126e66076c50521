/*
 * Rewards grouped under one mission_id, each a UserMissionRewardReward entry.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserMissionReward
    {
		public int mission_id;
		public List<UserMissionRewardReward> reward;
    }
}
