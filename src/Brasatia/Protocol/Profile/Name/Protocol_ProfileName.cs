/*
 * Sends a request to the "/profile/name" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Profile.Name
{
    public class Protocol_ProfileName
    {
        public static void Send(RequestProfileName requestData, UnityAction<ResponseCommon<ResponseProfileName>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/profile/name", requestData, callback, isEncrypt, identify);
        }
    }
}
