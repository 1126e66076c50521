/*
 * Sends an int flag to "/tutorial/gardenparty" through ProtocolManager.Send; the response type has
 * no fields.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Gardenparty {
    [Serializable]
    public class RequestTutorialGardenparty
    {
        public int flag;
    }

    [Serializable]
    public class ResponseTutorialGardenparty
    {
    }

    /// <summary>
    /// Options such as isEncrypt and identify pass through unchanged.
    /// </summary>
    public class Protocol_TutorialGardenparty
    {
        public static void Send(RequestTutorialGardenparty requestData, UnityAction<ResponseCommon<ResponseTutorialGardenparty>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialGardenparty, ResponseTutorialGardenparty>("/tutorial/gardenparty", requestData, callback, isEncrypt, identify);
        }
    }
}
