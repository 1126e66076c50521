using System;

namespace Brasatia.Protocol.Sortie.ReportMission
{
    [Serializable]
    public partial class ResponseSortieReportmission
    {
    }
}
