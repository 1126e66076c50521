/*
 * Sends a flag, a name, and a month and day as ints to "/tutorial/profile" through
 * ProtocolManager.Send. It receives a single int ng_code.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Tutorial.Profile {
    [Serializable]
    public class RequestTutorialProfile
    {
        public int flag;
        public string name;
        public int month;
        public int day;
    }

    [Serializable]
    public class ResponseTutorialProfile
    {
        /// <summary>
        /// The only field returned; this code does not interpret its value.
        /// </summary>
        public int ng_code;
    }

    public class Protocol_TutorialProfile
    {
        public static void Send(RequestTutorialProfile requestData, UnityAction<ResponseCommon<ResponseTutorialProfile>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialProfile, ResponseTutorialProfile>("/tutorial/profile", requestData, callback, isEncrypt, identify);
        }
    }
}
