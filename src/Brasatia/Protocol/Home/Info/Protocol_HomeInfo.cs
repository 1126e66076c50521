/*
 * Polls "/home/info" with an empty request for four ints: the mailbox, mission and news flags and
 * friend_wait_accept. Send forwards to ProtocolManager.Send.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Home.Info
{
        [Serializable]
        public class RequestHomeInfo
        {

        }

        /// <summary>
        /// It shares mailbox, news and friend_wait_accept with ResponseHomeFirst. It carries
        /// mission as an int, where that reply has duty as a string.
        /// </summary>
        [Serializable]
        public class ResponseHomeInfo
        {

                /// 文書箱フラグ
                public int mailbox;

                /// お勤めフラグ（任務）
                public int mission;

                /// ニュース更新フラグ
                public int news;

                /// 承認待ちフレンド人数
                public int friend_wait_accept;
        }

        public class Protocol_HomeInfo
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHomeInfo requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHomeInfo>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestHomeInfo, ResponseHomeInfo>("/home/info", requestData, callback, isEncrypt, identify);

                }

        }

}
