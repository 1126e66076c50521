/*
 * Sends a flag to "/tutorial/linden" through ProtocolManager.Send. It receives a results block of
 * quantity, loss and total as ints, and a linden block whose start_at is kept as a string.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Linden {
    [Serializable]
    public class RequestTutorialLinden
    {
        public int flag;
    }

    /// <summary>
    /// quantity, loss and total arrive as separate ints, and nothing here checks how they relate.
    /// </summary>
    [Serializable]
    public class ResponseTutorialLindenResults
    {
        public int quantity;
        public int loss;
        public int total;
    }

    [Serializable]
    public class ResponseTutorialLindenLinden
    {
        public string start_at;
    }

    [Serializable]
    public class ResponseTutorialLinden
    {
        public ResponseTutorialLindenResults results;
        public ResponseTutorialLindenLinden linden;
    }

    public class Protocol_TutorialLinden
    {
        public static void Send(RequestTutorialLinden requestData, UnityAction<ResponseCommon<ResponseTutorialLinden>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialLinden, ResponseTutorialLinden>("/tutorial/linden", requestData, callback, isEncrypt, identify);
        }
    }
}
