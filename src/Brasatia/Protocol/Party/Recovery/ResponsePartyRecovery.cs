using System;

namespace Brasatia.Protocol.Party.Recovery
{
    [Serializable]
    public partial class ResponsePartyRecovery
    {
    }
}
