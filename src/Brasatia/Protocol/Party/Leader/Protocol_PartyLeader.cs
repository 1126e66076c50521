/*
 * Forwards a request to the "/party/leader" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Party.Leader
{
    public class Protocol_PartyLeader
    {
        public static void Send(RequestPartyLeader requestData, UnityAction<ResponseCommon<ResponsePartyLeader>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/party/leader", requestData, callback, isEncrypt, identify);
        }
    }
}
