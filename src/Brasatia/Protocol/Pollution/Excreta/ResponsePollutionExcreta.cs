using System;

namespace Brasatia.Protocol.Pollution.Excreta
{
    [Serializable]
    public partial class ResponsePollutionExcreta
    {
    }
}
