/*
 * Forwards a request to the "/purify/party" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Purify.Party
{
    public class Protocol_PurifyParty
    {
        public static void Send(RequestPurifyParty requestData, UnityAction<ResponseCommon<ResponsePurifyParty>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/purify/party", requestData, callback, isEncrypt, identify);
        }
    }
}
