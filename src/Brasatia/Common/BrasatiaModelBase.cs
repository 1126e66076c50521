/*
 * Caches the user's server response lists (hotoke, parties, equipment, seats, mailbox, received
 * mailbox results and consumables) in dictionaries keyed by their ids. It hands them back as lists
 * or as single entries. Each save method replaces the whole dictionary for its kind. Saving either
 * parties or hotoke recomputes each hotoke's IsAssignedAnyParty flag, so the two can arrive in
 * either order. Except for GetAllEquipList, the getters expect their save method to have run
 * already, because the dictionary stays null until then.
 */
using UnityEngine;
using CalbeTia.MVC;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Protocol;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.Party.Leader;
using CalbeTia;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Mailbox.Receive;

namespace Brasatia.Common
{
	public class BrasatiaModelBase : ModelBase
	{
		/// <summary>
		/// Each dictionary is built with ToDictionary from a response list, so a duplicate id in
		/// one list throws instead of overwriting.
		/// </summary>
		Dictionary<int, HotokeData> hotoke;
		Dictionary<int, PartyData> party;
		Dictionary<int, EquipData> equip;
		Dictionary<int, SeatData> seat;
		Dictionary<int, MailBoxData> mailBox;
		Dictionary<int, MailBoxReceiveData> mailBoxReceive;
		Dictionary<int, UserConsumable> consumable;

		public BrasatiaModelBase()
		{

		}

		protected override void Release()
		{
		}

		public void SaveResponseParty(List<UserParty> list)
		{
			party = list.Select(each => each).ToDictionary(each => each.party_id, each => new PartyData(each));
			UpdatePartyData();
		}

		public void SaveResponseHotoke(List<UserHotoke> list)
		{
			hotoke = list.ToDictionary(each => each.hotoke_id, each => new HotokeData(each));
			if (party != null) UpdatePartyData();
		}

		public void SaveResponsEquip(List<UserEquip> list)
		{
			equip = list.Select(each => each).ToDictionary(each => each.serial_id, each => new EquipData(each));
		}

		public void SaveResponseMailBox(List<UserMailbox> list)
		{
			mailBox = list.ToDictionary(each => each.serial_id, each => new MailBoxData(each));
		}

		public void SaveResponseConsumable(List<UserConsumable> list)
		{
			consumable = list.ToDictionary(each => each.consumable_id, each => each);
		}

		/// <summary>
		/// Sets each hotoke's flag to true when any party's slots contain its id. With no hotoke
		/// saved this does nothing. Otherwise party must already be saved, because Any runs on it.
		/// </summary>
		public void UpdatePartyData()
		{
			if (hotoke != null)
			{
				// Walks a copy of the keys and reads each hotoke through the indexer while setting
				// its flag.
				List<int> keys = new List<int>(hotoke.Keys);
				foreach (int key in keys)
				{
					hotoke[key].IsAssignedAnyParty = party.Any(each => each.Value.ContainsHotokeID(hotoke[key].HotokeID));
				}
			}
		}

		public List<UserConsumable> GetAllConsumableList()
		{
			return consumable.Select(each => each.Value).ToList();
		}

		public List<MailBoxData> GetAllMailBoxList()
		{
			return mailBox.Select(each => each.Value).ToList();
		}

		public void SaveResponseMailBoxReceive(List<ResponseMailboxReceiveResult> list)
		{
			mailBoxReceive = list.ToDictionary(each => each.serial_id, each => new MailBoxReceiveData(each));
		}

		public List<MailBoxReceiveData> GetAllMailBoxReceiveList()
		{
			return mailBoxReceive.Select(each => each.Value).ToList();
		}

		public List<EquipData> GetAllEquipList()
		{
			// Unlike the other list getters, this one returns null rather than throwing when
			// nothing has been saved yet.
			if (equip == null) return null;
			return equip.Select(each => each.Value).ToList();
		}

		public void SaveResponsSeat(List<UserSeat> list)
		{
			seat = list.Select(each => each).ToDictionary(each => each.serial_id, each => new SeatData(each));
		}

		public List<PartyData> GetAllPartyList()
		{
			return party.Select(each => each.Value).ToList();
		}

		public List<HotokeData> GetAllHotokeList()
		{
			return hotoke.Select(each => each.Value).ToList();
		}

		public List<SeatData> GetAllSeatList()
		{
			return seat.Select(each => each.Value).ToList();
		}

		public PartyData GetPartyData(int partyNo)
		{
			// A party number that is not in the dictionary throws KeyNotFoundException;
			// GetHotokeData and GetSeatData behave the same way.
			return party[partyNo];
		}

		public HotokeData GetHotokeData(int hotokeID)
		{
			return hotoke[hotokeID];
		}

		public void OverWriteHotokeData(HotokeData hotokeData)
		{
			// Replaces or adds the entry under the id stored inside the data object.
			hotoke[hotokeData.data.hotoke_id] = hotokeData;
		}

		public void OverWriteHotokeData(UserHotoke hotokeData)
		{
			// Updates the existing object in place, so the id must already be present.
			hotoke[hotokeData.hotoke_id].SetData(hotokeData);
		}

		public EquipData GetEquipData(int serialID)
		{
			// A serial id of 0 means no equipment and yields null instead of a lookup.
			if (serialID == 0) return null;
			return equip[serialID];
		}

		public SeatData GetSeatData(int serialID)
		{
			return seat[serialID];
		}

		/// <summary>
		/// Always returns six entries, one for each of slots 1 to 6 in order, with null for an
		/// empty slot (hotoke_id 0). For example, slots holding hotoke 5, 0, 8, 0, 0, 0 give
		/// [hotoke 5, null, hotoke 8, null, null, null]. First throws if the party has no slot with
		/// one of those ids.
		/// </summary>
		public List<HotokeData> GetPartyHotokeList(int partyNo)
		{
			var partyslotList = GetPartyData(partyNo).partySlotDataList;
			List<HotokeData> hotokeDataList = new List<HotokeData>(6);
			for (int slotID = 1; slotID <= 6; slotID++)
			{
				var partySlotData = partyslotList.Where(each => each.data.slot_id == slotID).First();
				if (partySlotData.data.hotoke_id == 0)
				{
					hotokeDataList.Add(null);
				}
				else
				{
					hotokeDataList.Add(GetHotokeData(partySlotData.data.hotoke_id));
				}
			}

			return hotokeDataList;
		}

		public void ChangePartyLeader(int partyNo, int slotID)
		{
			// Changes the leader locally before the request is sent. The response callback only
			// logs, so the local change stays whatever the server answers.
			party[partyNo].ChangeLeaderSlot(slotID);
			Protocol_PartyLeader.Send(new RequestPartyLeader() { party_id = partyNo, slot_id = slotID }, (ResponseCommon<ResponsePartyLeader> _) =>
			{
				Debug.LogFormat("I requested the party leader. => party ID:{0} slod ID:{1}", partyNo, slotID);
			}, true, 0);
		}
	}
}
