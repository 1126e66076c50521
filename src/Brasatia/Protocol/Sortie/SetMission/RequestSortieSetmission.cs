/*
 * Set-mission request naming one mission by mission_id.
 */
using System;

namespace Brasatia.Protocol.Sortie.SetMission
{
    [Serializable]
    public partial class RequestSortieSetmission
    {
		public int mission_id;
    }
}
