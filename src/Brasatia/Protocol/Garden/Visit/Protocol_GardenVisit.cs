/*
 * Loads the garden of the user named by a string user_id, sent to "/garden/visit". The reply
 * bundles that user's info, two int flags, a praise count, and party and layout lists. Send
 * forwards everything to ProtocolManager.Send unchanged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Visit
{
        [Serializable]
        public class RequestGardenVisit
        {

                /// トークン
                public string user_id;
        }

        /// <summary>
        /// It is the same slot_id and hotoke_id pair as RequestGardenPartyParty, but a distinct
        /// type.
        /// </summary>
        [Serializable]
        public class ResponseGardenVisitParty
        {

                /// スロットID
                public int slot_id;

                /// 佛ID
                public int hotoke_id;
        }

        /// <summary>
        /// It has the same four int fields as RequestGardenLayoutupdateLayout but is a separate
        /// type. A visited layout therefore cannot be passed straight into a layout update without
        /// copying each field.
        /// </summary>
        [Serializable]
        public class ResponseGardenVisitLayout
        {

                /// 家具ID
                public int furniture_id;

                /// 向き
                public int direction;

                /// 座標1
                public int position1;

                /// 座標2
                public int position2;
        }

        /// <summary>
        /// is_praised and is_friend are ints, not bools, so they need an explicit comparison before
        /// use as conditions.
        /// </summary>
        [Serializable]
        public class ResponseGardenVisit
        {

                /// user_info_object
                public Brasatia.Protocol.DataFormat.Common.OtherUser user_info;

                /// 褒められたフラグ
                public int is_praised;

                /// フレンドフラグ
                public int is_friend;

                /// 褒められたキャラの累積回数
                public int others_praise_count;

                /// party_array
                public List<ResponseGardenVisitParty> party;

                /// layout_array
                public List<ResponseGardenVisitLayout> layout;
        }

        public class Protocol_GardenVisit
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenVisit requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenVisit>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenVisit, ResponseGardenVisit>("/garden/visit", requestData, callback, isEncrypt, identify);

                }

        }

}
