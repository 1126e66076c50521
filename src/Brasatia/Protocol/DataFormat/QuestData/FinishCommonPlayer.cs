/*
 * Player section of FinishCommon, with the same four int exp fields a party slot carries.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonPlayer
    {
		public int get_exp;
		public int up_level;
		public int level;
		public int exp;
    }
}
