/*
 * Plain gacha row record. MessagePack keys each property by its own name, so renaming a property
 * changes the serialized key and breaks reading existing data.
 */
using System;
using MessagePack;

namespace Brasatia.Common.Master
{
	[Serializable]
	[MessagePackObject(true)]
	public class GachaMaster
	{
		public int gacha_id { get; set; }
		public int category { get; set; }
		public int type { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string box_id { get; set; }
		public int is_exclude { get; set; }
		public int total_count { get; set; }
		public int daily_count { get; set; }
		public int step_rate { get; set; }
		public int step_duration { get; set; }
		public int step_playtimes { get; set; }
		public string pick_up_hotoke_id { get; set; }
		public string pick_up_equip_id { get; set; }
		/// <summary>
		/// Start and end times are kept as raw strings, and nothing here parses or checks them.
		/// </summary>
		public string start_at { get; set; }
		public string end_at { get; set; }
	}
}
