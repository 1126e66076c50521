using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace CalbeTia.CommunicationProtocol
{
	/// <summary>
	/// Groups the per-type change sets of a response; each field holds items to update and items to
	/// delete for one kind of user data.
	/// </summary>
	[Serializable]
	public struct ResponceChange
	{
		/// <summary>
		/// The item field carries consumables, so its name differs from the type it holds.
		/// </summary>
		public ResponceChangeCurrency currency;
		public ResponceChangeEquip equip;
		public ResponceChangeHotoke hotoke;
		public ResponceChangeSeat seat;
		public ResponceChangeBill bill;
		public ResponceChangeConsumable item;
		public ResponceChangeFurniture furniture;
	}

	/// <summary>
	/// Every change set pairs an update list with a delete list, and the comment in each struct
	/// requires that update stays before delete.
	/// </summary>
	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeCurrency
	{
		/// <summary>
		/// Either list may be absent from a response, so readers should allow for null before
		/// iterating.
		/// </summary>
		public List<UserCurrency> update;
		public List<UserCurrency> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeEquip
	{
		public List<UserEquip> update;
		public List<UserEquip> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeHotoke
	{
		public List<UserHotoke> update;
		public List<UserHotoke> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeSeat
	{
		public List<UserSeat> update;
		public List<UserSeat> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeBill
	{
		public List<UserBill> update;
		public List<UserBill> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeConsumable
	{
		public List<UserConsumable> update;
		public List<UserConsumable> delete;
	}

	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceChangeFurniture
	{
		public List<UserFurniture> update;
		public List<UserFurniture> delete;
	}
}
