using System;

namespace Brasatia.Protocol.Proxy.Login
{
    [Serializable]
    public partial class ResponseProxyLogin
    {
    }
}
