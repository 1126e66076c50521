/*
 * Sends RequestEquipBillawake to /equip/billawake through ProtocolManager.Send; isEncrypt defaults
 * to true and identify to 0, both forwarded, and the callback gets
 * ResponseCommon<ResponseEquipBillawake>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Equip.BillAwake
{
    public partial class Protocol_EquipBillawake
    {
		public static void Send(RequestEquipBillawake requestData, UnityAction<ResponseCommon<ResponseEquipBillawake>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipBillawake, ResponseEquipBillawake>("/equip/billawake", requestData, callback, isEncrypt, identify);
		}
    }
}
