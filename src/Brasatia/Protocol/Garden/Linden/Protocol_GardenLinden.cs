/*
 * Posts an empty RequestGardenLinden to "/garden/linden" and receives a ResponseGardenLinden made
 * of two nested objects: integer results and a string start time. The static Send only forwards to
 * ProtocolManager.Send, with encryption on unless the caller passes false.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Linden
{
        /// <summary>
        /// It has no fields, yet an instance is still needed because Send and ProtocolManager.Send
        /// are typed on it.
        /// </summary>
        [Serializable]
        public class RequestGardenLinden
        {

        }

        /// <summary>
        /// quantity, loss and total are separate ints, and no arithmetic between them happens here;
        /// each is copied from the reply as sent.
        /// </summary>
        [Serializable]
        public class ResponseGardenLindenResults
        {

                /// リンデンの獲得数
                public int quantity;

                /// ロス
                public int loss;

                /// リンデンの総数
                public int total;
        }

        [Serializable]
        public class ResponseGardenLindenLinden
        {

                /// 収集起算時刻
                public string start_at;
        }

        [Serializable]
        public class ResponseGardenLinden
        {

                /// results_object
                public ResponseGardenLindenResults results;

                /// linden_object
                public ResponseGardenLindenLinden linden;
        }

        public class Protocol_GardenLinden
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenLinden requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenLinden>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenLinden, ResponseGardenLinden>("/garden/linden", requestData, callback, isEncrypt, identify);

                }

        }

}
