/*
 * Result block of ResponseQuestFinish: route and rank numbers, is_conquer, a scene int array, open
 * entries, player and party progress, a QuestReward, mission states and helper info.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommon
    {
		public int route_num;
		public int clear_rank;
		public int is_conquer;
		public int[] scene;
		public List<FinishCommonOpen> open;
		public FinishCommonPlayer player;
		public FinishCommonParty party;
		public QuestReward reward;
		public List<FinishCommonMission> mission;
		public FinishCommonHelper helper;
    }
}
