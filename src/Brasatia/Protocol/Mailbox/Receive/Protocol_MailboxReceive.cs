/*
 * Claims mailbox entries through "/mailbox/receive". The request sends the chosen IDs as one
 * string. The reply returns a list of serial_id and status pairs together with a mailbox list of
 * UserMailbox objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mailbox.Receive
{
        /// <summary>
        /// ids is a single string rather than a list, so the caller joins the IDs itself; this type
        /// does not set the format the server expects.
        /// </summary>
        [Serializable]
        public class RequestMailboxReceive
        {

                /// 受取IDの列
                public string ids;
        }

        /// <summary>
        /// status is per entry, so one request can report different statuses for different entries.
        /// </summary>
        [Serializable]
        public class ResponseMailboxReceiveResult
        {

                /// シリアルID
                public int serial_id;

                /// ステータス
                public int status;
        }

        [Serializable]
        public class ResponseMailboxReceive
        {

                /// result_array
                public List<ResponseMailboxReceiveResult> result;

                /// 文書箱
                public List<Brasatia.Protocol.DataFormat.UserData.UserMailbox> mailbox;
        }

        public class Protocol_MailboxReceive
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestMailboxReceive requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseMailboxReceive>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestMailboxReceive, ResponseMailboxReceive>("/mailbox/receive", requestData, callback, isEncrypt, identify);

                }

        }

}
