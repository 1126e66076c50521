/*
 * A shared singleton that holds the OtherUser chosen for a visit.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia
{
	public class VisitUserData : SingletonObject<VisitUserData>
    {
        public OtherUser visitUser { get; set; }
    }
}
