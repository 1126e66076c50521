/*
 * Forwards a request to the "/quest/finish" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Finish
{
    public class Protocol_QuestFinish
    {
        public static void Send(RequestQuestFinish requestData, UnityAction<ResponseCommon<ResponseQuestFinish>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/finish", requestData, callback, isEncrypt, identify);
        }
    }
}
