/*
 * Sends a request to the "/quest/battle" path through ProtocolManager.Send, handing over the
 * callback, isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Battle
{
    public class Protocol_QuestBattle
    {
        public static void Send(RequestQuestBattle requestData, UnityAction<ResponseCommon<ResponseQuestBattle>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/battle", requestData, callback, isEncrypt, identify);
        }
    }
}
