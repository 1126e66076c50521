/*
 * Payment row record that shares the gacha_id field with GachaMaster. MessagePack keys each
 * property by name, so names must match the stored keys.
 */
using System;
using MessagePack;

namespace Brasatia.Common.Master
{
	[Serializable]
	[MessagePackObject(true)]
	public class GachaPaymentMaster
	{
		public int gacha_id { get; set; }
		public int payment_id { get; set; }
		public int play_times { get; set; }
		public int play_max { get; set; }
		public int object_type { get; set; }
		public int object_id { get; set; }
		public int discount_type { get; set; }
		public int price { get; set; }
		public int first_price { get; set; }
	}
}
