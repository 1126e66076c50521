/*
 * Record used by ResponseUserData.hotokes and ResponseUserGet.hotoke: base stats with separate
 * plus fields, pollution against pollution_max, and three equip and three seat slots; polluted_at
 * and created_at are its only strings.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserHotoke
    {
		public int hotoke_id;
		public int rarity;
		public int level;
		public int exp;
		public int atk_plus;
		public int def_plus;
		public int cri_plus;
		public int mandala_progress;
		public int battle_hp;
		public int atk;
		public int def;
		public int cri;
		public int pollution;
		public int pollution_max;
		public string polluted_at;
		public int equip_slot1;
		public int equip_slot2;
		public int equip_slot3;
		public int seat_slot1;
		public int seat_slot2;
		public int seat_slot3;
		public string created_at;
    }
}
