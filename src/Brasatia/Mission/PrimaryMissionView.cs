/*
 * Builds the mission list at once, then yields a single frame.
 */
using CalbeTia;
using System.Collections;

namespace Brasatia.Mission
{
	public class PrimaryMissionView : MissionViewBase
	{
		public override IEnumerator Initialize(MissionData data)
		{
			ViewInit(data);
			yield return null;
		}
	}
}
