/*
 * Sends an int flag to "/tutorial/equip" through ProtocolManager.Send and expects no data back.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Equip {
    [Serializable]
    public class RequestTutorialEquip
    {
        public int flag;
    }

    /// <summary>
    /// An empty class gives the generic Send its response type while carrying no fields.
    /// </summary>
    [Serializable]
    public class ResponseTutorialEquip
    {
    }

    public class Protocol_TutorialEquip
    {
        public static void Send(RequestTutorialEquip requestData, UnityAction<ResponseCommon<ResponseTutorialEquip>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialEquip, ResponseTutorialEquip>("/tutorial/equip", requestData, callback, isEncrypt, identify);
        }
    }
}
