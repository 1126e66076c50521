/*
 * Sends a hotoke_id to "/mandala/bonus" and receives one int equip_id in ResponseMandalaBonus.
 * Send forwards to ProtocolManager.Send, with encryption on by default.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Mandala.Bonus
{
        /// <summary>
        /// hotoke_id is a plain int, checked nowhere here.
        /// </summary>
        [Serializable]
        public class RequestMandalaBonus
        {

                /// 佛ID
                public int hotoke_id;
        }

        /// <summary>
        /// Only an ID comes back, so a caller that needs the item's details must look them up from
        /// it.
        /// </summary>
        [Serializable]
        public class ResponseMandalaBonus
        {

                /// 付与装備ID
                public int equip_id;
        }

        public class Protocol_MandalaBonus
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestMandalaBonus requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseMandalaBonus>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestMandalaBonus, ResponseMandalaBonus>("/mandala/bonus", requestData, callback, isEncrypt, identify);

                }

        }

}
