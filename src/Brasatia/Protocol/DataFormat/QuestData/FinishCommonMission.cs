/*
 * Mission line of FinishCommon: a number and its clear_status, both ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonMission
    {
		public int number;
		public int clear_status;
    }
}
