/*
 * Sends a position and a hotoke_id to "/user/partner" through ProtocolManager.Send and expects an
 * empty response.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.User.Partner {
    [Serializable]
    public class RequestUserPartner
    {
        public int position;
        public int hotoke_id;
    }

    [Serializable]
    public class ResponseUserPartner
    {
    }

    public class Protocol_UserPartner
    {
        /// <summary>
        /// Defaults: isEncrypt true, identify 0; both are forwarded unchanged.
        /// </summary>
        public static void Send(RequestUserPartner requestData, UnityAction<ResponseCommon<ResponseUserPartner>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestUserPartner, ResponseUserPartner>("/user/partner", requestData, callback, isEncrypt, identify);
        }
    }
}
