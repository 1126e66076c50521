/*
 * Requests "/hotoke/" with an empty body and receives a list of the shared UserParty objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Hotoke
{
        [Serializable]
        public class RequestHotoke
        {

        }

        [Serializable]
        public class ResponseHotoke
        {

                /// <summary>
                /// The list may be empty; the type fixes no count.
                /// </summary>
                public List<Brasatia.Protocol.DataFormat.UserData.UserParty> party;
        }

        public class Protocol_Hotoke
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotoke requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotoke>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // The route is the bare "/hotoke/" with a trailing slash, distinct from
                        // "/hotoke/add", and it is passed to ProtocolManager.Send as written.
                        ProtocolManager.Send<RequestHotoke, ResponseHotoke>("/hotoke/", requestData, callback, isEncrypt, identify);

                }

        }

}
