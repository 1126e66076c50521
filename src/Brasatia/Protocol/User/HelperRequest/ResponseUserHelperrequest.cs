using System;

namespace Brasatia.Protocol.User.HelperRequest
{
    [Serializable]
    public partial class ResponseUserHelperrequest
    {
    }
}
