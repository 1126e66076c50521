/*
 * Sends the "/friend/accept" request for a batch of user ids. The reply lists results, and each
 * one pairs a user_id with its own error_code, so the outcome is known per user and not once for
 * the whole call.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Friend.Accept
{
	[System.Serializable]
	public class RequestFriendAccept
	{
		public string[] user_ids;
	}

	[System.Serializable]
	public class ResponseFriendAcceptResults
	{
		public string user_id;
		public int error_code;
	}

	[System.Serializable]
	public class ResponseFriendAccept
	{
		public List<ResponseFriendAcceptResults> results;
	}

	public class Protocol_FriendAccept
	{
		public static void Send(RequestFriendAccept requestData, UnityAction<ResponseCommon<ResponseFriendAccept>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendAccept, ResponseFriendAccept>("/friend/accept", requestData, callback, isEncrypt, identify);
		}
	}
}
