using System;

namespace Brasatia.Protocol.Dmm
{
    [Serializable]
    public partial class ResponseDmmCommit
    {
    }
}
