/*
 * Sends a request to the "/seat/protect" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Seat.Protect
{
    public class Protocol_SeatProtect
    {
        public static void Send(RequestSeatProtect requestData, UnityAction<ResponseCommon<ResponseSeatProtect>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/seat/protect", requestData, callback, isEncrypt, identify);
        }
    }
}
