/*
 * Partial payloads for "/quest/finish": an empty request class and a reply holding a FinishCommon.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Finish
{
    public partial class RequestQuestFinish
    {
    }

    public partial class ResponseQuestFinish
    {
        public FinishCommon common;
    }
}
