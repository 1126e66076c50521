/*
 * Sends the "/event/finish" request, which has no fields. The reply pairs the shared FinishCommon
 * with PointFinishEvents, both from the QuestData format namespace.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Event.Finish
{
	/// <summary>
	/// This class is empty, so the request carries no parameters of its own.
	/// </summary>
	[System.Serializable]
	public class RequestEventFinish
	{
	}

	[System.Serializable]
	public class ResponseEventFinish
	{
		public FinishCommon common;
		public PointFinishEvents events;
	}

	public class Protocol_EventFinish
	{
		public static void Send(RequestEventFinish requestData, UnityAction<ResponseCommon<ResponseEventFinish>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEventFinish, ResponseEventFinish>("/event/finish", requestData, callback, isEncrypt, identify);
		}
	}
}
