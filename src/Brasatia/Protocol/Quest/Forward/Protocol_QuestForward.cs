/*
 * Sends a request to the "/quest/forward" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Forward
{
    public class Protocol_QuestForward
    {
        public static void Send(RequestQuestForward requestData, UnityAction<ResponseCommon<ResponseQuestForward>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/forward", requestData, callback, isEncrypt, identify);
        }
    }
}
