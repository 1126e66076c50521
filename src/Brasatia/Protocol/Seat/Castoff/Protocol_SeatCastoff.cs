/*
 * Sends a request to the "/seat/castoff" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Seat.Castoff
{
    public class Protocol_SeatCastoff
    {
        public static void Send(RequestSeatCastoff requestData, UnityAction<ResponseCommon<ResponseSeatCastoff>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/seat/castoff", requestData, callback, isEncrypt, identify);
        }
    }
}
