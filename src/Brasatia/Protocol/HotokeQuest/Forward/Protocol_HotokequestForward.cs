/*
 * Posts an empty request to "/hotokequest/forward" and receives a shared ForwardCommon object
 * inside ResponseHotokequestForward.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.HotokeQuest.Forward
{
        /// <summary>
        /// It takes no fields, but an empty instance still has to be passed because Send requires a
        /// RequestHotokequestForward.
        /// </summary>
        [Serializable]
        public class RequestHotokequestForward
        {

        }

        [Serializable]
        public class ResponseHotokequestForward
        {

                /// 進軍共通オブジェクト
                public Brasatia.Protocol.DataFormat.QuestData.ForwardCommon common;
        }

        /// <summary>
        /// Send adds nothing of its own: the route, data, callback and both flags go to
        /// ProtocolManager.Send in that order.
        /// </summary>
        public class Protocol_HotokequestForward
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokequestForward requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokequestForward>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestHotokequestForward, ResponseHotokequestForward>("/hotokequest/forward", requestData, callback, isEncrypt, identify);

                }

        }

}
