/*
 * Builds and sends the "/equip/multiequip" request, which can change several hotoke in one call.
 * RequestEquipMultiequip holds a list of hotoke entries. Each entry has a hotoke_id and two lists,
 * equip and seat, and both lists use the same slot type. The reply payload is empty, and Send only
 * forwards everything to ProtocolManager under the fixed path.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.Multiequip
{
	[System.Serializable]
	public class RequestEquipMultiequipHotokeSlot
	{
		public int slot_id;
		public int serial_id;
	}

	[System.Serializable]
	public class RequestEquipMultiequipHotoke
	{
		public int hotoke_id;
		public List<RequestEquipMultiequipHotokeSlot> equip;
		/// <summary>
		/// Seat entries use the same slot type as equip, so both lists are filled the same way but
		/// stay separate fields.
		/// </summary>
		public List<RequestEquipMultiequipHotokeSlot> seat;
	}

	[System.Serializable]
	public class RequestEquipMultiequip
	{
		public List<RequestEquipMultiequipHotoke> hotoke;
	}

	[System.Serializable]
	public class ResponseEquipMultiequip
	{
	}

	public class Protocol_EquipMultiequip
	{
		public static void Send(RequestEquipMultiequip requestData, UnityAction<ResponseCommon<ResponseEquipMultiequip>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipMultiequip, ResponseEquipMultiequip>("/equip/multiequip", requestData, callback, isEncrypt, identify);
		}
	}
}
