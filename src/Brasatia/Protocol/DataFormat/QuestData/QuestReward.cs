/*
 * Two RewardInfo lists, normal and bonus; used by FinishCommon and ForwardCommonReward.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class QuestReward
    {
		public List<Common.RewardInfo> normal;
		public List<Common.RewardInfo> bonus;
    }
}
