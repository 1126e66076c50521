/*
 * Fetches the gacha top screen from "/gacha/top" with an empty request. The reply gives point
 * balances in three fields, a list of tickets with their counts and a limit string, and
 * gacha_list. The gacha_list entries describe each gacha's type, id, step count, lot and point
 * types, ticket and satori flags, and its start and end strings.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Gacha
{
	[System.Serializable]
	public class RequestGachaTop
	{
	}

	[System.Serializable]
	public class ResponseGachaTopPoint
	{
		public int friend;
		public int free_jewel;
		public int pay_jewel;
	}

	[System.Serializable]
	public class ResponseGachaTopTicket_list
	{
		public int item_id;
		public int num;
		/// <summary>
		/// This is a string, like start, end and satori_limit below, so the caller parses it.
		/// </summary>
		public string limit;
	}

	[System.Serializable]
	public class ResponseGachaTopGacha_list
	{
		public int gacha_type;
		public int gacha_id;
		public int step_num;
		public int lot_type;
		public int point_type;
		/// <summary>
		/// These two flags are real bools, unlike the int flags used in other replies such as
		/// is_new.
		/// </summary>
		public bool ticket;
		public bool satori_mode;
		public string satori_limit;
		public string start;
		public string end;
	}

	[System.Serializable]
	public class ResponseGachaTop
	{
		public ResponseGachaTopPoint point;
		public List<ResponseGachaTopTicket_list> ticket_list;
		public List<ResponseGachaTopGacha_list> gacha_list;
	}

	public class Protocol_GachaTop
	{
		public static void Send(RequestGachaTop requestData, UnityAction<ResponseCommon<ResponseGachaTop>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGachaTop, ResponseGachaTop>("/gacha/top", requestData, callback, isEncrypt, identify);
		}
	}
}
