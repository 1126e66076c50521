/*
 * Sends a flag to "/tutorial/sally" through ProtocolManager.Send and receives a SallyCommon block
 * from the shared quest data format.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.QuestData;

namespace Brasatia.Protocol.Tutorial.Sally {
    [Serializable]
    public class RequestTutorialSally
    {
        public int flag;
    }

    [Serializable]
    public class ResponseTutorialSally
    {
        public SallyCommon common;
    }

    /// <summary>
    /// The callback receives ResponseTutorialSally wrapped in ResponseCommon; other options pass
    /// through unchanged.
    /// </summary>
    public class Protocol_TutorialSally
    {
        public static void Send(RequestTutorialSally requestData, UnityAction<ResponseCommon<ResponseTutorialSally>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialSally, ResponseTutorialSally>("/tutorial/sally", requestData, callback, isEncrypt, identify);
        }
    }
}
