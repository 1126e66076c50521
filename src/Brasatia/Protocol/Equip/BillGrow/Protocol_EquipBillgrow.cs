/*
 * Sends RequestEquipBillgrow to /equip/billgrow through ProtocolManager.Send; isEncrypt defaults
 * to true and identify to 0, both forwarded, and the callback gets
 * ResponseCommon<ResponseEquipBillgrow>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Equip.BillGrow
{
    public partial class Protocol_EquipBillgrow
    {
		public static void Send(RequestEquipBillgrow requestData, UnityAction<ResponseCommon<ResponseEquipBillgrow>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipBillgrow, ResponseEquipBillgrow>("/equip/billgrow", requestData, callback, isEncrypt, identify);
		}
    }
}
