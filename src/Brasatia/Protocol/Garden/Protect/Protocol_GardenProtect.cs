/*
 * Sends a furniture ID and a protect flag to "/garden/protect". The reply type is empty, so
 * success or failure can only be read from the ResponseCommon wrapper given to the callback.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Protect
{
        /// <summary>
        /// is_protect is an int, not a bool as in the inventory protect requests, so callers pass a
        /// number here rather than true or false.
        /// </summary>
        [Serializable]
        public class RequestGardenProtect
        {

                /// 家具ID
                public int furniture_id;

                /// 保護解除フラグ
                public int is_protect;
        }

        [Serializable]
        public class ResponseGardenProtect
        {

        }

        public class Protocol_GardenProtect
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenProtect requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenProtect>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenProtect, ResponseGardenProtect>("/garden/protect", requestData, callback, isEncrypt, identify);

                }

        }

}
