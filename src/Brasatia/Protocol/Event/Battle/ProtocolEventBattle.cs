/*
 * Sends the "/event/battle" request with an action code, the acting hotoke_id and a target_slot.
 * The reply holds a BattleCommon taken from the QuestData format namespace.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Event.Battle
{
	[System.Serializable]
	public class RequestEventBattle
	{
		public int action;
		public int hotoke_id;
		public int target_slot;
	}

	[System.Serializable]
	public class ResponseEventBattle
	{
		/// <summary>
		/// This is the shared battle structure from Brasatia.Protocol.DataFormat.QuestData, not a
		/// type of its own for the event.
		/// </summary>
		public BattleCommon common;
	}

	public class Protocol_EventBattle
	{
		public static void Send(RequestEventBattle requestData, UnityAction<ResponseCommon<ResponseEventBattle>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEventBattle, ResponseEventBattle>("/event/battle", requestData, callback, isEncrypt, identify);
		}
	}
}
