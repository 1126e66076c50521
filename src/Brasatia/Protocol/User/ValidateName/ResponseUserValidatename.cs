using System;

namespace Brasatia.Protocol.User.ValidateName
{
    [Serializable]
    public partial class ResponseUserValidatename
    {
    }
}
