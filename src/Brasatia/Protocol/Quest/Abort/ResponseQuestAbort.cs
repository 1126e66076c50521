using System;

namespace Brasatia.Protocol.Quest.Abort
{
    [Serializable]
    public partial class ResponseQuestAbort
    {
    }
}
