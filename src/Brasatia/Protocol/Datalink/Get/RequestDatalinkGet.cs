using System;

namespace Brasatia.Protocol.Datalink.Get
{
    [Serializable]
    public partial class RequestDatalinkGet
    {
    }
}
