/*
 * Holds a flat copy of one friend's detail fields, taken from a FriendColumnData at construction,
 * so later changes to that data are not reflected here.
 */
using CalbeTia.MVC;

namespace Brasatia.Friend
{
	/// <summary>
	/// フレンド詳細
	/// </summary>
	public class FriendDetailModel : ModelBase
    {
        public ListType type;
		public int hotokeId;
		public int equipmentId;
		public string userId;
		public string userName;
		public int userLevel;
        public string lastLogin;
        public string comment;

        public FriendDetailModel(FriendColumnData data)
        {
            this.type = data.type;
			this.hotokeId = data.hotokeId;
			this.equipmentId = data.equipmentId;
			this.userId = data.userId;
			// The source field is called name, but here it is stored as userName.
			this.userName = data.name;
			this.userLevel = data.userLevel;
            this.lastLogin = data.lastLogin;
            this.comment = data.comment;
        }

		protected override void Release()
		{
		}
	}
}
