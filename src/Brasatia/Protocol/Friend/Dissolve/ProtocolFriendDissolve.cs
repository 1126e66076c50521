/*
 * Sends the "/friend/dissolve" request for an array of user ids. The reply lists results, and each
 * one gives a user_id with its own error_code, so the callback has to check every entry and not
 * just the call as a whole.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Friend.Dissolve
{
	[System.Serializable]
	public class RequestFriendDissolve
	{
		public string[] user_ids;
	}

	[System.Serializable]
	public class ResponseFriendDissolveResults
	{
		public string user_id;
		public int error_code;
	}

	[System.Serializable]
	public class ResponseFriendDissolve
	{
		public List<ResponseFriendDissolveResults> results;
	}

	public class Protocol_FriendDissolve
	{
		public static void Send(RequestFriendDissolve requestData, UnityAction<ResponseCommon<ResponseFriendDissolve>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendDissolve, ResponseFriendDissolve>("/friend/dissolve", requestData, callback, isEncrypt, identify);
		}
	}
}
