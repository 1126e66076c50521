/*
 * Sends the "/event/sally" request with event_id, grade, quest_id and party_no. The reply holds
 * the shared SallyCommon and PointSallyEvents types from the QuestData format namespace.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Event.Sally
{
	[System.Serializable]
	public class RequestEventSally
	{
		public int event_id;
		public int grade;
		public int quest_id;
		/// <summary>
		/// Picks the party by number. It is a plain int and sits beside the ids that pick the
		/// quest.
		/// </summary>
		public int party_no;
	}

	[System.Serializable]
	public class ResponseEventSally
	{
		public SallyCommon common;
		public PointSallyEvents events;
	}

	public class Protocol_EventSally
	{
		public static void Send(RequestEventSally requestData, UnityAction<ResponseCommon<ResponseEventSally>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEventSally, ResponseEventSally>("/event/sally", requestData, callback, isEncrypt, identify);
		}
	}
}
