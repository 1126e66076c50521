using System;

namespace Brasatia.Protocol.User.Name
{
    [Serializable]
    public partial class ResponseUserName
    {
    }
}
