using System;

namespace Brasatia.Protocol.User.NameChange
{
    [Serializable]
    public partial class ResponseUserNamechange
    {
    }
}
