/*
 * Reward of a forward step: a QuestReward plus a single hotoke_id.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class ForwardCommonReward
    {
		public QuestReward info;
		public int hotoke_id;
    }
}
