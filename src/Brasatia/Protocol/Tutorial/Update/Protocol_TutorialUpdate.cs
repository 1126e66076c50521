/*
 * Sends an int flag to "/tutorial/update" through ProtocolManager.Send; the response class
 * declares no fields.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Update {
    [Serializable]
    public class RequestTutorialUpdate
    {
        public int flag;
    }

    [Serializable]
    public class ResponseTutorialUpdate
    {
    }

    /// <summary>
    /// Options such as isEncrypt and identify pass through unchanged.
    /// </summary>
    public class Protocol_TutorialUpdate
    {
        public static void Send(RequestTutorialUpdate requestData, UnityAction<ResponseCommon<ResponseTutorialUpdate>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialUpdate, ResponseTutorialUpdate>("/tutorial/update", requestData, callback, isEncrypt, identify);
        }
    }
}
