/*
 * Another user's profile, reused by FinishCommonHelper.info and ResponseUserGet.user; user_id,
 * name, introduction and both timestamps are strings, and the rest are ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.Common
{
    [Serializable]
    public partial class OtherUser
    {
		public string user_id;
		public string name;
		public int level;
		public int title_id1;
		public int title_id2;
		public string introduction;
		public int partner_id;
		public int favorite_equip_id;
		public string last_login_at;
		public string created_at;
    }
}
