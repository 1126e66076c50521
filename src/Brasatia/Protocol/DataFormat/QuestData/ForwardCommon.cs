/*
 * Data of one ResponseQuestForward step: square id and category, is_finish, a scene int array, a
 * reward, and an encount battle.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class ForwardCommon
    {
		public int square_id;
		public int square_category;
		public int is_finish;
		public int[] scene;
		public ForwardCommonReward reward;
		public BattleCommon encount;
    }
}
