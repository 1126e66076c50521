/*
 * Sends a request to the "/quest/sally" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Sally
{
    public class Protocol_QuestSally
    {
        public static void Send(RequestQuestSally requestData, UnityAction<ResponseCommon<ResponseQuestSally>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/sally", requestData, callback, isEncrypt, identify);
        }
    }
}
