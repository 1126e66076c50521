using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Forward
{
    [Serializable]
    public class RequestQuestForward
    {
    }

    [Serializable]
    public class ResponseQuestForward
    {
        /// <summary>
        /// Result of stepping forward in the current quest.
        /// </summary>
        public ForwardCommon common;
    }
}
