/*
 * Forward reply wrapping one ForwardCommon in info.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Forward
{
    [Serializable]
    public partial class ResponseQuestForward
    {
		public ForwardCommon info;
    }
}
