using System;

namespace Brasatia.Protocol.Party.UpdateSeat
{
    [Serializable]
    public partial class ResponsePartyUpdateseat
    {
    }
}
