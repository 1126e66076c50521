/*
 * Forwards a request to the "/seat/equip" path via ProtocolManager.Send, passing the callback,
 * isEncrypt and identify (defaults true and 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Seat.Equip
{
    public class Protocol_SeatEquip
    {
        public static void Send(RequestSeatEquip requestData, UnityAction<ResponseCommon<ResponseSeatEquip>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/seat/equip", requestData, callback, isEncrypt, identify);
        }
    }
}
