/*
 * Pairs a hotoke id with its master row, which is found at construction. First throws if no row
 * has that id.
 */
using Brasatia.Common.Master;
using System.Linq;


namespace Brasatia.Friend
{
	/// <summary>
	/// ホットケ
	/// </summary>
	public class FriendHotokeData
	{
		public FriendHotokeData(int id)
		{
			this.hotokeId = id;
			this.master = MasterDataManager.Data.Hotoke.Where(each => each.hotoke_id == this.hotokeId).First();
		}
		
		public int hotokeId;

		public HotokeMaster master;
    }
}
