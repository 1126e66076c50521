/*
 * Sends the "/event/forward" request, which has no fields, and receives a ForwardCommon from the
 * QuestData format namespace in the reply.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Event.Forward
{
	[System.Serializable]
	public class RequestEventForward
	{
	}

	[System.Serializable]
	public class ResponseEventForward
	{
		public ForwardCommon common;
	}

	public class Protocol_EventForward
	{
		public static void Send(RequestEventForward requestData, UnityAction<ResponseCommon<ResponseEventForward>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEventForward, ResponseEventForward>("/event/forward", requestData, callback, isEncrypt, identify);
		}
	}
}
