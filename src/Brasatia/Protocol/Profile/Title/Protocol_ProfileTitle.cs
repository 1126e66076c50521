/*
 * Forwards a request to the "/profile/title" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Profile.Title
{
    public class Protocol_ProfileTitle
    {
        public static void Send(RequestProfileTitle requestData, UnityAction<ResponseCommon<ResponseProfileTitle>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/profile/title", requestData, callback, isEncrypt, identify);
        }
    }
}
