/*
 * Fetches the mailbox from "/mailbox/fetch" with an empty request. The reply is a list of the
 * shared UserMailbox objects, which the receive call also returns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mailbox.Fetch
{
        /// <summary>
        /// It is empty, but it is still required as the request type.
        /// </summary>
        [Serializable]
        public class RequestMailboxFetch
        {

        }

        [Serializable]
        public class ResponseMailboxFetch
        {

                /// 文書箱
                public List<Brasatia.Protocol.DataFormat.UserData.UserMailbox> mailbox;
        }

        public class Protocol_MailboxFetch
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestMailboxFetch requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseMailboxFetch>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // Send forwards the route, data, callback and flags to
                        // ProtocolManager.Send and returns nothing.
                        ProtocolManager.Send<RequestMailboxFetch, ResponseMailboxFetch>("/mailbox/fetch", requestData, callback, isEncrypt, identify);

                }

        }

}
