/*
 * Sends a flag and a list of UserPartySlot to "/tutorial/party" through ProtocolManager.Send; the
 * response carries no fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Tutorial.Party {
    [Serializable]
    public class RequestTutorialParty
    {
        public int flag;
        /// <summary>
        /// Uses the shared UserPartySlot format, so changes to that type alter this request too.
        /// </summary>
        public List<UserPartySlot> slot;
    }

    [Serializable]
    public class ResponseTutorialParty
    {
    }

    public class Protocol_TutorialParty
    {
        public static void Send(RequestTutorialParty requestData, UnityAction<ResponseCommon<ResponseTutorialParty>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestTutorialParty, ResponseTutorialParty>("/tutorial/party", requestData, callback, isEncrypt, identify);
        }
    }
}
