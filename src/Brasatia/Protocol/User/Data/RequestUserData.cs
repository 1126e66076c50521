using System;

namespace Brasatia.Protocol.User.Data
{
    [Serializable]
    public partial class RequestUserData
    {
    }
}
