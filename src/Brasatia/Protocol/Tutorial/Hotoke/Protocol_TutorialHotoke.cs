/*
 * Sends a flag together with a hotoke_id to "/tutorial/hotoke" through ProtocolManager.Send, and
 * expects no data back.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Hotoke {
    [Serializable]
    public class RequestTutorialHotoke
    {
        public int flag;
        public int hotoke_id;
    }

    [Serializable]
    public class ResponseTutorialHotoke
    {
    }

    /// <summary>
    /// Defaults: isEncrypt true, identify 0.
    /// </summary>
    public class Protocol_TutorialHotoke
    {
        public static void Send(RequestTutorialHotoke requestData, UnityAction<ResponseCommon<ResponseTutorialHotoke>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialHotoke, ResponseTutorialHotoke>("/tutorial/hotoke", requestData, callback, isEncrypt, identify);
        }
    }
}
