/*
 * Sends RequestEquipCastoff to /equip/castoff through ProtocolManager.Send; isEncrypt defaults to
 * true and identify to 0, both forwarded, and the callback gets
 * ResponseCommon<ResponseEquipCastoff>.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Equip.Castoff
{
    public partial class Protocol_EquipCastoff
    {
		public static void Send(RequestEquipCastoff requestData, UnityAction<ResponseCommon<ResponseEquipCastoff>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipCastoff, ResponseEquipCastoff>("/equip/castoff", requestData, callback, isEncrypt, identify);
		}
    }
}
