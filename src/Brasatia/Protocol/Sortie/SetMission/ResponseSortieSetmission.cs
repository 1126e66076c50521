using System;

namespace Brasatia.Protocol.Sortie.SetMission
{
    [Serializable]
    public partial class ResponseSortieSetmission
    {
    }
}
