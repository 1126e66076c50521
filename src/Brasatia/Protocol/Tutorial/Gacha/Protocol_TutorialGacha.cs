/*
 * Sends a flag to "/tutorial/gacha" through ProtocolManager.Send and receives a list of results.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Gacha {
    [Serializable]
    public class RequestTutorialGacha
    {
        public int flag;
    }

    /// <summary>
    /// Each result carries status, serial_id, object_type, object_id and object_quantity as ints,
    /// object_data as a string, and is_new as an int rather than a bool.
    /// </summary>
    [Serializable]
    public class ResponseTutorialGachaResult
    {
        public int status;
        public int serial_id;
        public int object_type;
        public int object_id;
        public int object_quantity;
        public string object_data;
        public int is_new;
    }

    [Serializable]
    public class ResponseTutorialGacha
    {
        public List<ResponseTutorialGachaResult> result;
    }

    public class Protocol_TutorialGacha
    {
        public static void Send(RequestTutorialGacha requestData, UnityAction<ResponseCommon<ResponseTutorialGacha>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialGacha, ResponseTutorialGacha>("/tutorial/gacha", requestData, callback, isEncrypt, identify);
        }
    }
}
