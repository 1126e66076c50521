/*
 * Fetches the event overview from the "/event/" path with an empty request. The reply nests three
 * levels deep: each event has a list of grades, and each grade has a list of quests with their
 * route_num. Alongside these the reply holds a single latest record (event, quest and grade ids)
 * and the user's party list, which uses UserParty from the UserData format namespace.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Event
{
	[System.Serializable]
	public class RequestEvent
	{
	}

	[System.Serializable]
	public class ResponseEventEventsGradesQuest
	{
		public int quest_id;
		public int route_num;
	}

	[System.Serializable]
	public class ResponseEventEventsGrades
	{
		public int grade;
		public List<ResponseEventEventsGradesQuest> quest;
	}

	[System.Serializable]
	public class ResponseEventEvents
	{
		public int event_id;
		public List<ResponseEventEventsGrades> grades;
		/// <summary>
		/// This is a single point value for each event, held beside that event's grade list.
		/// </summary>
		public int point;
	}

	[System.Serializable]
	public class ResponseEventLatest
	{
		public int event_id;
		public int quest_id;
		public int grade;
	}

	[System.Serializable]
	public class ResponseEvent
	{
		public List<ResponseEventEvents> events;
		public ResponseEventLatest latest;
		public List<UserParty> party;
	}

	public class Protocol_Event
	{
		public static void Send(RequestEvent requestData, UnityAction<ResponseCommon<ResponseEvent>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEvent, ResponseEvent>("/event/", requestData, callback, isEncrypt, identify);
		}
	}
}
