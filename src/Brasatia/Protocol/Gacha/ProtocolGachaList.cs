/*
 * Sends the "/gacha/list" request with no fields and receives gacha_list. Its entries have the
 * same fields as the get reply.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Gacha
{
	[System.Serializable]
	public class RequestGachaList
	{
	}

	/// <summary>
	/// The fields match ResponseGachaGetGacha one for one, but the two are separate types, so code
	/// that handles both must copy fields across rather than assign one to the other.
	/// </summary>
	[System.Serializable]
	public class ResponseGachaListGacha_list
	{
		public int gacha_id;
		public int total_count;
		public int daily_count;
		public int step;
		public string step_expire_at;
		public string latest_at;
		public string data;
	}

	[System.Serializable]
	public class ResponseGachaList
	{
		public List<ResponseGachaListGacha_list> gacha_list;
	}

	public class Protocol_GachaList
	{
		public static void Send(RequestGachaList requestData, UnityAction<ResponseCommon<ResponseGachaList>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGachaList, ResponseGachaList>("/gacha/list", requestData, callback, isEncrypt, identify);
		}
	}
}
