/*
 * Row record built from public fields, which MessagePack keys by field name.
 */
using MessagePack;

namespace Brasatia.Common.Master
{
	[MessagePackObject(true)]
	public class GardenHotokeMotionMaster
	{
		public int hotoke_id;
		public int case_id;
		public int furniture_id;
		public string motion_id;
		public int message_id;
	}
}
