/*
 * Sends the "/equip/protect" request for the single item named by serial_id. The response class is
 * empty, so only the ResponseCommon wrapper tells the caller the result.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.Protect
{
	[System.Serializable]
	public class RequestEquipProtect
	{
		public int serial_id;
	}

	[System.Serializable]
	public class ResponseEquipProtect
	{
	}

	public class Protocol_EquipProtect
	{
		public static void Send(RequestEquipProtect requestData, UnityAction<ResponseCommon<ResponseEquipProtect>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipProtect, ResponseEquipProtect>("/equip/protect", requestData, callback, isEncrypt, identify);
		}
	}
}
