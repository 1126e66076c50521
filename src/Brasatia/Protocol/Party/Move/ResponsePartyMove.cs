using System;

namespace Brasatia.Protocol.Party.Move
{
    [Serializable]
    public partial class ResponsePartyMove
    {
    }
}
