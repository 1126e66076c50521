/*
 * Sends the garden party, a list of slot_id and hotoke_id pairs, to "/garden/party" through
 * ProtocolManager.Send. The reply type declares no fields, so the ResponseCommon wrapper given to
 * the callback is all a caller can inspect.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Party
{
        /// <summary>
        /// The pairs are independent, and nothing here stops two entries sharing a slot_id, so any
        /// such rule is left to the receiver.
        /// </summary>
        [Serializable]
        public class RequestGardenPartyParty
        {

                /// スロットID
                public int slot_id;

                /// 佛ID
                public int hotoke_id;
        }

        [Serializable]
        public class RequestGardenParty
        {

                /// 神姿隊
                public List<RequestGardenPartyParty> party;
        }

        [Serializable]
        public class ResponseGardenParty
        {

        }

        public class Protocol_GardenParty
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenParty requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenParty>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenParty, ResponseGardenParty>("/garden/party", requestData, callback, isEncrypt, identify);

                }

        }

}
