/*
 * Forwards a request to "/party/", trailing slash included as written, through
 * ProtocolManager.Send with the callback, isEncrypt and identify passed unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Party
{
    public class Protocol_Party
    {
        public static void Send(RequestParty requestData, UnityAction<ResponseCommon<ResponseParty>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/party/", requestData, callback, isEncrypt, identify);
        }
    }
}
