using System;

namespace Brasatia.Protocol.User.Point
{
    [Serializable]
    public partial class ResponseUserPoint
    {
    }
}
