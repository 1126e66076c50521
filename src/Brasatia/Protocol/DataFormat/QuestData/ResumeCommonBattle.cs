/*
 * Battle state on resume: turn and wave counters with both sides' members.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class ResumeCommonBattle
    {
		public int turn_num;
		public int rest_wave;
		public BattleMemberInfo member;
    }
}
