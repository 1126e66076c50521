/*
 * Sends the "/gacha/get" request with no fields and receives a list of gacha records. Each record
 * holds an id, total and daily counts, a step with its expiry time, the latest time and a
 * free-form data string.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Gacha
{
	[System.Serializable]
	public class RequestGachaGet
	{
	}

	[System.Serializable]
	public class ResponseGachaGetGacha
	{
		public int gacha_id;
		public int total_count;
		public int daily_count;
		public int step;
		/// <summary>
		/// The times here are strings, so the caller parses them. Compare the step expire_at in the
		/// play reply, which is an int.
		/// </summary>
		public string step_expire_at;
		public string latest_at;
		/// <summary>
		/// This is an opaque string, passed on as received.
		/// </summary>
		public string data;
	}

	[System.Serializable]
	public class ResponseGachaGet
	{
		public List<ResponseGachaGetGacha> gacha;
	}

	public class Protocol_GachaGet
	{
		public static void Send(RequestGachaGet requestData, UnityAction<ResponseCommon<ResponseGachaGet>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGachaGet, ResponseGachaGet>("/gacha/get", requestData, callback, isEncrypt, identify);
		}
	}
}
