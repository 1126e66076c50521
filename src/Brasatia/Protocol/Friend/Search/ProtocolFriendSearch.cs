/*
 * Sends the "/friend/search" request with one user_id string and receives a list of OtherUser
 * records from the Common format namespace.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia.Protocol.Friend.Search
{
	[System.Serializable]
	public class RequestFriendSearch
	{
		public string user_id;
	}

	[System.Serializable]
	public class ResponseFriendSearch
	{
		/// <summary>
		/// This is a list even though one id is searched, so the caller must handle zero, one or
		/// several entries.
		/// </summary>
		public List<OtherUser> users;
	}

	public class Protocol_FriendSearch
	{
		public static void Send(RequestFriendSearch requestData, UnityAction<ResponseCommon<ResponseFriendSearch>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendSearch, ResponseFriendSearch>("/friend/search", requestData, callback, isEncrypt, identify);
		}
	}
}
