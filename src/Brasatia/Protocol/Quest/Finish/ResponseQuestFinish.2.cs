using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Finish
{
    [Serializable]
    public class RequestQuestFinish
    {
    }

    [Serializable]
    public class ResponseQuestFinish
    {
        /// <summary>
        /// Finish result arrives wrapped in a common object.
        /// </summary>
        public FinishCommon common;
    }
}
