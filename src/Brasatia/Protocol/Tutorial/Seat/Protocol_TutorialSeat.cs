/*
 * Sends an int flag to "/tutorial/seat" through ProtocolManager.Send and expects no data back.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Seat {
    [Serializable]
    public class RequestTutorialSeat
    {
        public int flag;
    }

    /// <summary>
    /// An empty class keeps the generic Send signature uniform with the other calls.
    /// </summary>
    [Serializable]
    public class ResponseTutorialSeat
    {
    }

    public class Protocol_TutorialSeat
    {
        public static void Send(RequestTutorialSeat requestData, UnityAction<ResponseCommon<ResponseTutorialSeat>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialSeat, ResponseTutorialSeat>("/tutorial/seat", requestData, callback, isEncrypt, identify);
        }
    }
}
