/*
 * Quest part of BattleCommon, holding only an int is_finish.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class BattleCommonQuest
    {
		public int is_finish;
    }
}
