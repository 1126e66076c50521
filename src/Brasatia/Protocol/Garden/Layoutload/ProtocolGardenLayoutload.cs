/*
 * Sends the "/garden/layoutload" request for one layout_id and receives that layout's list of
 * placed furniture.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Garden.Layoutload
{
	[System.Serializable]
	public class RequestGardenLayoutload
	{
		public int layout_id;
	}

	[System.Serializable]
	public class ResponseGardenLayoutloadLayout
	{
		public int furniture_id;
		public int direction;
		public int position1;
		public int position2;
	}

	[System.Serializable]
	public class ResponseGardenLayoutload
	{
		public List<ResponseGardenLayoutloadLayout> layout;
	}

	public class Protocol_GardenLayoutload
	{
		public static void Send(RequestGardenLayoutload requestData, UnityAction<ResponseCommon<ResponseGardenLayoutload>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestGardenLayoutload, ResponseGardenLayoutload>("/garden/layoutload", requestData, callback, isEncrypt, identify);
		}
	}
}
