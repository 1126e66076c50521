/*
 * Sends a request to "/quest/", trailing slash included as written, through ProtocolManager.Send
 * with the callback, isEncrypt and identify unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;

namespace Brasatia.Protocol.Quest
{
    public class Protocol_Quest
    {
        public static void Send(RequestQuest requestData, UnityAction<ResponseCommon<ResponseQuest>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send("/quest/", requestData, callback, isEncrypt, identify);
        }
    }
}
