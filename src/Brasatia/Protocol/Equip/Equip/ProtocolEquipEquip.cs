/*
 * Defines the request and response shapes for the "/equip/equip" call and sends them. The caller
 * fills RequestEquipEquip with one hotoke_id and a list of slot entries, and Send hands it to
 * ProtocolManager with the path fixed.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.Equip
{
	[System.Serializable]
	public class RequestEquipEquipSlot
	{
		public int slot_id;
		public int serial_id;
	}

	[System.Serializable]
	public class RequestEquipEquip
	{
		public int hotoke_id;
		public List<RequestEquipEquipSlot> slot;
	}

	/// <summary>
	/// This class has no fields, so the callback gets nothing here beyond what the ResponseCommon
	/// wrapper itself holds.
	/// </summary>
	[System.Serializable]
	public class ResponseEquipEquip
	{
	}

	public class Protocol_EquipEquip
	{
		public static void Send(RequestEquipEquip requestData, UnityAction<ResponseCommon<ResponseEquipEquip>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipEquip, ResponseEquipEquip>("/equip/equip", requestData, callback, isEncrypt, identify);
		}
	}
}
