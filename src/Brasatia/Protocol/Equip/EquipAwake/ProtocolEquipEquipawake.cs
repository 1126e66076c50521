/*
 * Sends the "/equip/equipawake" request, which names one item by serial_id and one material by
 * material_serial_id. The reply payload has no fields, so the callback's ResponseCommon wrapper
 * holds all of the result.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.EquipAwake
{
	[System.Serializable]
	public class RequestEquipEquipawake
	{
		public int serial_id;
		/// <summary>
		/// This holds a single material serial, unlike the array that the equipgrow request takes.
		/// </summary>
		public int material_serial_id;
	}

	[System.Serializable]
	public class ResponseEquipEquipawake
	{
	}

	public class Protocol_EquipEquipawake
	{
		public static void Send(RequestEquipEquipawake requestData, UnityAction<ResponseCommon<ResponseEquipEquipawake>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipEquipawake, ResponseEquipEquipawake>("/equip/equipawake", requestData, callback, isEncrypt, identify);
		}
	}
}
