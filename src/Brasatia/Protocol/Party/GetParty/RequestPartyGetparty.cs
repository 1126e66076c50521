using System;

namespace Brasatia.Protocol.Party.GetParty
{
    [Serializable]
    public partial class RequestPartyGetparty
    {
    }
}
