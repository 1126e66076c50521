using System;

namespace Brasatia.Protocol.Datalink.Set
{
    [Serializable]
    public partial class ResponseDatalinkSet
    {
    }
}
