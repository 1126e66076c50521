/*
 * Sends the "/equip/equipgrow" request, which names one target serial_id and an array of material
 * serial ids. The response class has no fields, so the outcome rests on the ResponseCommon wrapper
 * alone.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.EquipGrow
{
	[System.Serializable]
	public class RequestEquipEquipgrow
	{
		public int serial_id;
		/// <summary>
		/// This is an array, so one call can carry several materials at once.
		/// </summary>
		public int[] material_serial_ids;
	}

	[System.Serializable]
	public class ResponseEquipEquipgrow
	{
	}

	public class Protocol_EquipEquipgrow
	{
		public static void Send(RequestEquipEquipgrow requestData, UnityAction<ResponseCommon<ResponseEquipEquipgrow>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipEquipgrow, ResponseEquipEquipgrow>("/equip/equipgrow", requestData, callback, isEncrypt, identify);
		}
	}
}
