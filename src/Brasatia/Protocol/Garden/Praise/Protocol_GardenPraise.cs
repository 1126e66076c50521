/*
 * Sends one string identifier to "/garden/praise" and receives three ints in ResponseGardenPraise.
 * Send is a thin static wrapper around ProtocolManager.Send, with encryption on by default.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Praise
{
        /// <summary>
        /// user_id is a string, unlike the int IDs elsewhere in these requests, so it goes out
        /// exactly as the caller supplies it.
        /// </summary>
        [Serializable]
        public class RequestGardenPraise
        {

                /// 褒めキャラTOKEN
                public string user_id;
        }

        /// <summary>
        /// ResponseGardenVisit also has a field named others_praise_count.
        /// </summary>
        [Serializable]
        public class ResponseGardenPraise
        {

                /// 獲得優嬢神ポイント
                public int got_point;

                /// 優嬢神ポイント
                public int point;

                /// 褒められたキャラの累積回数
                public int others_praise_count;
        }

        public class Protocol_GardenPraise
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenPraise requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenPraise>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenPraise, ResponseGardenPraise>("/garden/praise", requestData, callback, isEncrypt, identify);

                }

        }

}
