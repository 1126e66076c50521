/*
 * Battle part of SallyCommon, carrying only BattleMemberInfo.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class SallyCommonBattle
    {
		public BattleMemberInfo member;
    }
}
