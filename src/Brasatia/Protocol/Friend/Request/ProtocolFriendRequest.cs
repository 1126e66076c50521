/*
 * Sends the "/friend/request" request for an array of user ids. The results list pairs each
 * user_id with its own error_code, so one call may succeed for some ids and fail for others.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Friend.Request
{
	[System.Serializable]
	public class RequestFriendRequest
	{
		public string[] user_ids;
	}

	[System.Serializable]
	public class ResponseFriendRequestResults
	{
		public string user_id;
		public int error_code;
	}

	[System.Serializable]
	public class ResponseFriendRequest
	{
		public List<ResponseFriendRequestResults> results;
	}

	public class Protocol_FriendRequest
	{
		public static void Send(RequestFriendRequest requestData, UnityAction<ResponseCommon<ResponseFriendRequest>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendRequest, ResponseFriendRequest>("/friend/request", requestData, callback, isEncrypt, identify);
		}
	}
}
