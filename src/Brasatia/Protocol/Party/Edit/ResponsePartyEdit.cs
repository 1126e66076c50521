using System;

namespace Brasatia.Protocol.Party.Edit
{
    [Serializable]
    public partial class ResponsePartyEdit
    {
    }
}
