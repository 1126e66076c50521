using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace CalbeTia.CommunicationProtocol
{
	/// <summary>
	/// Integer flags and full lists for each user-data type, declared in the same type order as
	/// ResponceChange.
	/// </summary>
	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceUpdate
	{
		/// <summary>
		/// The update count or flag for a type is paired with the list of the same name below.
		/// </summary>
		public int currency_update;
		public int equip_update;
		public int hotoke_update;
		public int seat_update;
		public int bill_update;
		public int item_update;
		public int furniture_update;

		/// <summary>
		/// The list for a type holds its full set of records, with item once more holding
		/// consumables.
		/// </summary>
		public List<UserCurrency> currency;
		public List<UserEquip> equip;
		public List<UserHotoke> hotoke;
		public List<UserSeat> seat;
		public List<UserBill> bill;
		public List<UserConsumable> item;
		public List<UserFurniture> furniture;
	}
}
