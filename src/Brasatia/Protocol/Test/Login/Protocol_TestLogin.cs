/*
 * Sends a string id to the path "/test/login/", which ends with a slash as written. It receives a
 * user_id, an int tutorial value, and sid and key_essence strings.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Test.Login {
    [Serializable]
    public class RequestTestLogin
    {
        public string id;
    }

    [Serializable]
    public class ResponseTestLogin
    {
        public string user_id;
        public int tutorial;
        public string sid;
        public string key_essence;
    }

    public class Protocol_TestLogin
    {
        /// <summary>
        /// The callback receives ResponseTutorialLogin-free data wrapped in ResponseCommon, with
        /// encryption on unless turned off.
        /// </summary>
        public static void Send(RequestTestLogin requestData, UnityAction<ResponseCommon<ResponseTestLogin>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTestLogin, ResponseTestLogin>("/test/login/", requestData, callback, isEncrypt, identify);
        }
    }
}
