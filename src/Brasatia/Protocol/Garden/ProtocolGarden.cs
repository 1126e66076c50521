/*
 * Fetches the garden's overall state from "/garden/" with an empty request. The reply gathers the
 * party slots, the current duty with its finish time and members grouped by type, and the placed
 * furniture layout. It also holds a linden start time, a post receivable flag, the furniture_coin
 * count and the garden level and exp.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Garden
{
	[System.Serializable]
	public class RequestGarden
	{
	}

	[System.Serializable]
	public class ResponseGardenParty
	{
		public int slot_id;
		public int hotoke_id;
	}

	[System.Serializable]
	public class ResponseGardenDutyMemberSlot
	{
		public int slot_id;
		public int hotoke_id;
	}

	[System.Serializable]
	public class ResponseGardenDutyMember
	{
		public int type;
		public List<ResponseGardenDutyMemberSlot> slot;
	}

	[System.Serializable]
	public class ResponseGardenDuty
	{
		public string finish_at;
		public List<ResponseGardenDutyMember> member;
	}

	[System.Serializable]
	public class ResponseGardenLayout
	{
		public int furniture_id;
		public int direction;
		public int position1;
		public int position2;
	}

	[System.Serializable]
	public class ResponseGardenLinden
	{
		public string start_at;
	}

	[System.Serializable]
	public class ResponseGardenPost
	{
		/// <summary>
		/// This is an int flag, not a bool.
		/// </summary>
		public int is_receivable;
	}

	[System.Serializable]
	public class ResponseGardenGarden
	{
		public int level;
		public int exp;
	}

	[System.Serializable]
	public class ResponseGarden
	{
		public List<ResponseGardenParty> party;
		public ResponseGardenDuty duty;
		public List<ResponseGardenLayout> layout;
		public ResponseGardenLinden linden;
		public ResponseGardenPost post;
		/// <summary>
		/// This is a plain count kept at the top level, apart from the garden level and exp object
		/// below.
		/// </summary>
		public int furniture_coin;
		public ResponseGardenGarden garden;
	}

	public class Protocol_Garden
	{
		public static void Send(RequestGarden requestData, UnityAction<ResponseCommon<ResponseGarden>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGarden, ResponseGarden>("/garden/", requestData, callback, isEncrypt, identify);
		}
	}
}
