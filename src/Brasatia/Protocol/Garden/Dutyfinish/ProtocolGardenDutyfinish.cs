/*
 * Sends the "/garden/dutyfinish" request, which has no fields, and receives the finished duty's
 * data. The members are grouped by type, each with its slot/hotoke pairs. Alongside them come
 * results with type, is_great and quantity, a furniture_coin count, reward entries using
 * RewardInfo from the Common format namespace, and one conversation record listing the duty_type,
 * conversation_id and hotoke ids.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia.Protocol.Garden.Dutyfinish
{
	[System.Serializable]
	public class RequestGardenDutyfinish
	{
	}

	[System.Serializable]
	public class ResponseGardenDutyfinishMemberSlot
	{
		public int slot_id;
		public int hotoke_id;
	}

	[System.Serializable]
	public class ResponseGardenDutyfinishMember
	{
		public int type;
		public List<ResponseGardenDutyfinishMemberSlot> slot;
	}

	[System.Serializable]
	public class ResponseGardenDutyfinishResults
	{
		public int type;
		/// <summary>
		/// This is an int flag, not a bool.
		/// </summary>
		public int is_great;
		public int quantity;
	}

	[System.Serializable]
	public class ResponseGardenDutyfinishConversation
	{
		public int duty_type;
		public int conversation_id;
		public int[] hotoke_ids;
	}

	[System.Serializable]
	public class ResponseGardenDutyfinish
	{
		public List<ResponseGardenDutyfinishMember> member;
		public List<ResponseGardenDutyfinishResults> results;
		public int furniture_coin;
		/// <summary>
		/// This reuses RewardInfo from Brasatia.Protocol.DataFormat.Common, not a type of its own.
		/// </summary>
		public List<RewardInfo> reward;
		public ResponseGardenDutyfinishConversation conversation;
	}

	public class Protocol_GardenDutyfinish
	{
		public static void Send(RequestGardenDutyfinish requestData, UnityAction<ResponseCommon<ResponseGardenDutyfinish>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGardenDutyfinish, ResponseGardenDutyfinish>("/garden/dutyfinish", requestData, callback, isEncrypt, identify);
		}
	}
}
