/*
 * Report request pairing an int mission_id with a string key.
 */
using System;

namespace Brasatia.Protocol.Sortie.ReportMission
{
    [Serializable]
    public partial class RequestSortieReportmission
    {
		public int mission_id;
		public string key;
    }
}
