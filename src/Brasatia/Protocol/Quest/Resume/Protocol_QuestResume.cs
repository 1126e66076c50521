/*
 * Forwards a request to the "/quest/resume" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Resume
{
    public class Protocol_QuestResume
    {
        public static void Send(RequestQuestResume requestData, UnityAction<ResponseCommon<ResponseQuestResume>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/resume", requestData, callback, isEncrypt, identify);
        }
    }
}
