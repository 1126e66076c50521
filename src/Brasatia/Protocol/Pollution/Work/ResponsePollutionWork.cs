using System;

namespace Brasatia.Protocol.Pollution.Work
{
    [Serializable]
    public partial class ResponsePollutionWork
    {
    }
}
