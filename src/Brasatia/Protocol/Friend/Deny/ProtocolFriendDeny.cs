/*
 * Sends the "/friend/deny" request for an array of user ids. The reply's results list gives each
 * user_id its own error_code, so callers read the outcome for each user separately.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Friend.Deny
{
	[System.Serializable]
	public class RequestFriendDeny
	{
		public string[] user_ids;
	}

	[System.Serializable]
	public class ResponseFriendDenyResults
	{
		public string user_id;
		public int error_code;
	}

	[System.Serializable]
	public class ResponseFriendDeny
	{
		public List<ResponseFriendDenyResults> results;
	}

	public class Protocol_FriendDeny
	{
		public static void Send(RequestFriendDeny requestData, UnityAction<ResponseCommon<ResponseFriendDeny>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendDeny, ResponseFriendDeny>("/friend/deny", requestData, callback, isEncrypt, identify);
		}
	}
}
