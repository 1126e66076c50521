/*
 * Sends the "/garden/dutystart" request, which lists members grouped by an int type, each group
 * with slot_id/hotoke_id pairs. The reply holds a finish_at time string and a conversation record.
 * The record has the same fields as the one in the dutyfinish reply but is a separate class.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Garden.Dutystart
{
	[System.Serializable]
	public class RequestGardenDutystartMemberSlot
	{
		public int slot_id;
		public int hotoke_id;
	}

	[System.Serializable]
	public class RequestGardenDutystartMember
	{
		public int type;
		public List<RequestGardenDutystartMemberSlot> slot;
	}

	[System.Serializable]
	public class RequestGardenDutystart
	{
		public List<RequestGardenDutystartMember> member;
	}

	[System.Serializable]
	public class ResponseGardenDutystartConversation
	{
		public int duty_type;
		public int conversation_id;
		public int[] hotoke_ids;
	}

	[System.Serializable]
	public class ResponseGardenDutystart
	{
		/// <summary>
		/// This is a string time that the caller has to parse. The reply does not compute a
		/// duration.
		/// </summary>
		public string finish_at;
		public ResponseGardenDutystartConversation conversation;
	}

	public class Protocol_GardenDutystart
	{
		public static void Send(RequestGardenDutystart requestData, UnityAction<ResponseCommon<ResponseGardenDutystart>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGardenDutystart, ResponseGardenDutystart>("/garden/dutystart", requestData, callback, isEncrypt, identify);
		}
	}
}
