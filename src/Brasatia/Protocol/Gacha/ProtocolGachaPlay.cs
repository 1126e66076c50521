/*
 * Sends the "/gacha/play" request with gacha_id, payment_id and play_cont. The reply has three
 * parts: a step record with the current and next step, a result list of drawn objects, and a
 * separate reward list. Each entry in the result and reward lists names an object by type, id,
 * quantity and a data string.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Gacha
{
	[System.Serializable]
	public class RequestGachaPlay
	{
		public int gacha_id;
		public int payment_id;
		public int play_cont;
	}

	[System.Serializable]
	public class ResponseGachaPlayStep
	{
		public int current;
		public int next;
		public int expire_at;
	}

	[System.Serializable]
	public class ResponseGachaPlayResult
	{
		public int status;
		public int serial_id;
		public int object_type;
		public int object_id;
		public int object_quantity;
		public string object_data;
		/// <summary>
		/// This is a number rather than a bool, so callers test it against values and not as
		/// true/false.
		/// </summary>
		public int is_new;
	}

	[System.Serializable]
	public class ResponseGachaPlayReward
	{
		public int status;
		public int serial_id;
		public int object_type;
		public int object_id;
		public int object_quantity;
		public string object_data;
	}

	[System.Serializable]
	public class ResponseGachaPlay
	{
		public ResponseGachaPlayStep step;
		public List<ResponseGachaPlayResult> result;
		public List<ResponseGachaPlayReward> reward;
	}

	public class Protocol_GachaPlay
	{
		public static void Send(RequestGachaPlay requestData, UnityAction<ResponseCommon<ResponseGachaPlay>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGachaPlay, ResponseGachaPlay>("/gacha/play", requestData, callback, isEncrypt, identify);
		}
	}
}
