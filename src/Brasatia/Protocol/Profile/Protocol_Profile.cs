/*
 * Forwards a request to "/profile", with no trailing slash, via ProtocolManager.Send, passing the
 * callback, isEncrypt and identify unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Profile
{
    public class Protocol_Profile
    {
        public static void Send(RequestProfile requestData, UnityAction<ResponseCommon<ResponseProfile>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/profile", requestData, callback, isEncrypt, identify);
        }
    }
}
