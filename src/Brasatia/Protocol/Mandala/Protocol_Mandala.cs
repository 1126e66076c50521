/*
 * Requests "/mandala/" for one hotoke_id and receives its MandalaStatus, UserHotoke and
 * enhancement material list. This is the same shape the openboard call returns.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mandala
{
        [Serializable]
        public class RequestMandala
        {

                /// 佛ID
                public int hotoke_id;
        }

        /// <summary>
        /// All three fields are shared data classes, so code that reads this reply can handle
        /// ResponseMandalaOpenboard the same way once the fields are copied out.
        /// </summary>
        [Serializable]
        public class ResponseMandala
        {

                public Brasatia.Protocol.DataFormat.MandalaData.MandalaStatus mandala;

                public Brasatia.Protocol.DataFormat.UserData.UserHotoke hotoke;

                public List<Brasatia.Protocol.DataFormat.UserData.UserEnhanceMaterial> materials;
        }

        public class Protocol_Mandala
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestMandala requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseMandala>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // The route ends in a slash with no action name.
                        ProtocolManager.Send<RequestMandala, ResponseMandala>("/mandala/", requestData, callback, isEncrypt, identify);

                }

        }

}
