/*
 * Finish reply wrapping one FinishCommon in info.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Finish
{
    [Serializable]
    public partial class ResponseQuestFinish
    {
		public FinishCommon info;
    }
}
