/*
 * One equip entry keyed by serial_id and pointing at equip_id; created_at is its only string, and
 * the rest are ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserEquip
    {
		public int serial_id;
		public int equip_id;
		public int is_protected;
		public int is_awakened;
		public int is_awakened_image;
		public int level;
		public int atk;
		public int def;
		public string created_at;
    }
}
