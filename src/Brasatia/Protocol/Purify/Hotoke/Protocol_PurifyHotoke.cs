/*
 * Sends a request to the "/purify/hotoke" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Purify.Hotoke
{
    public class Protocol_PurifyHotoke
    {
        public static void Send(RequestPurifyHotoke requestData, UnityAction<ResponseCommon<ResponsePurifyHotoke>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/purify/hotoke", requestData, callback, isEncrypt, identify);
        }
    }
}
