using System;

namespace Brasatia.Protocol.Party.Seat
{
    [Serializable]
    public partial class ResponsePartySeat
    {
    }
}
