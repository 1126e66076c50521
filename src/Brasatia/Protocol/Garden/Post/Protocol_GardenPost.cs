/*
 * Posts an empty RequestGardenPost to "/garden/post" and gets back three ints in
 * ResponseGardenPost. The callback, the encryption flag and identify pass through to
 * ProtocolManager.Send unchanged.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Post
{
        /// <summary>
        /// It is empty, but it is still required as the request type argument.
        /// </summary>
        [Serializable]
        public class RequestGardenPost
        {

        }

        /// <summary>
        /// point is not computed from got_point here; both are copied from the reply as sent.
        /// </summary>
        [Serializable]
        public class ResponseGardenPost
        {

                /// 掲示件数
                public int count;

                /// 獲得優嬢神ポイント
                public int got_point;

                /// 優嬢神ポイント
                public int point;
        }

        public class Protocol_GardenPost
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenPost requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenPost>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenPost, ResponseGardenPost>("/garden/post", requestData, callback, isEncrypt, identify);

                }

        }

}
