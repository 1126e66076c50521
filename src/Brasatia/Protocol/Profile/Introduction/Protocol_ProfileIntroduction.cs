/*
 * Forwards a request to the "/profile/introduction" path via ProtocolManager.Send, passing the
 * callback, isEncrypt (default true) and identify (default 0) through unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Profile.Introduction
{
    public class Protocol_ProfileIntroduction
    {
        public static void Send(RequestProfileIntroduction requestData, UnityAction<ResponseCommon<ResponseProfileIntroduction>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/profile/introduction", requestData, callback, isEncrypt, identify);
        }
    }
}
