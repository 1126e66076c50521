/*
 * Sends the "/friend/cancelrequest" request for an array of user ids. The reply gives one result
 * for each user_id with its own error_code, so a single call can report a mix of outcomes across
 * the ids.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Friend.Cancelrequest
{
	[System.Serializable]
	public class RequestFriendCancelrequest
	{
		public string[] user_ids;
	}

	[System.Serializable]
	public class ResponseFriendCancelrequestResults
	{
		public string user_id;
		public int error_code;
	}

	[System.Serializable]
	public class ResponseFriendCancelrequest
	{
		public List<ResponseFriendCancelrequestResults> results;
	}

	public class Protocol_FriendCancelrequest
	{
		public static void Send(RequestFriendCancelrequest requestData, UnityAction<ResponseCommon<ResponseFriendCancelrequest>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendCancelrequest, ResponseFriendCancelrequest>("/friend/cancelrequest", requestData, callback, isEncrypt, identify);
		}
	}
}
