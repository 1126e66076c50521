/*
 * Forwards a request to the "/server/env" path via ProtocolManager.Send, passing the callback,
 * isEncrypt and identify (defaults true and 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Server
{
    public class Protocol_ServerEnv
    {
        public static void Send(RequestServerEnv requestData, UnityAction<ResponseCommon<ResponseServerEnv>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/server/env", requestData, callback, isEncrypt, identify);
        }
    }
}
