/*
 * Sends the "/friend/list" request chosen by an int type and receives a list of OtherUser records
 * from the Common format namespace, together with a limit value.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia.Protocol.Friend.List
{
	[System.Serializable]
	public class RequestFriendList
	{
		public int type;
	}

	[System.Serializable]
	public class ResponseFriendList
	{
		public List<OtherUser> users;
		/// <summary>
		/// This is a single number for the whole list, held apart from the users entries.
		/// </summary>
		public int limit;
	}

	public class Protocol_FriendList
	{
		public static void Send(RequestFriendList requestData, UnityAction<ResponseCommon<ResponseFriendList>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestFriendList, ResponseFriendList>("/friend/list", requestData, callback, isEncrypt, identify);
		}
	}
}
