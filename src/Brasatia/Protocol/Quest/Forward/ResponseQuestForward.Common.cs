/*
 * Partial payloads for "/quest/forward": an empty request class and a reply holding a
 * ForwardCommon.
 */
using System;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Quest.Forward
{
    public partial class RequestQuestForward
    {
    }

    public partial class ResponseQuestForward
    {
        public ForwardCommon common;
    }
}
