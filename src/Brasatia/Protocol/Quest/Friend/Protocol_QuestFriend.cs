/*
 * Forwards a request to the "/quest/friend" path via ProtocolManager.Send, passing the callback,
 * isEncrypt (default true) and identify (default 0) unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest.Friend
{
    public class Protocol_QuestFriend
    {
        public static void Send(RequestQuestFriend requestData, UnityAction<ResponseCommon<ResponseQuestFriend>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/friend", requestData, callback, isEncrypt, identify);
        }
    }
}
