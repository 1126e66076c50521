/*
 * Sends a hotoke_id and a board rarity to "/mandala/openboard". The reply carries the shared
 * MandalaStatus, the UserHotoke and a list of UserEnhanceMaterial, the same three fields as the
 * plain mandala reply.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mandala.Openboard
{
        /// <summary>
        /// rarity is an int from the codes listed on the field, 1 to 6, and it goes out unchecked.
        /// </summary>
        [Serializable]
        public class RequestMandalaOpenboard
        {

                /// 佛ID
                public int hotoke_id;

                /// 開く盤面 白=1/赤=2/橙=3/緑=4/青=5/紫=6
                public int rarity;
        }

        /// <summary>
        /// It is field for field the same as ResponseMandala, yet a separate type.
        /// </summary>
        [Serializable]
        public class ResponseMandalaOpenboard
        {

                public Brasatia.Protocol.DataFormat.MandalaData.MandalaStatus mandala;

                public Brasatia.Protocol.DataFormat.UserData.UserHotoke hotoke;

                /// <summary>
                /// The materials list may be empty; the type fixes no count.
                /// </summary>
                public List<Brasatia.Protocol.DataFormat.UserData.UserEnhanceMaterial> materials;
        }

        public class Protocol_MandalaOpenboard
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestMandalaOpenboard requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseMandalaOpenboard>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestMandalaOpenboard, ResponseMandalaOpenboard>("/mandala/openboard", requestData, callback, isEncrypt, identify);

                }

        }

}
