/*
 * Fetches a garden shop summary from "/garden/shop" with an empty request. The reply is a list of
 * entries, each with a furniture_id, total and daily counts, and a latest time string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Shop
{
        [Serializable]
        public class RequestGardenShop
        {

        }

        /// <summary>
        /// latest_at is a string, so callers parse it if they need a time. total_count and
        /// daily_count are kept apart rather than derived from each other.
        /// </summary>
        [Serializable]
        public class ResponseGardenShopSummary
        {

                /// 家具ID
                public int furniture_id;

                /// 累計
                public int total_count;

                /// 本日
                public int daily_count;

                /// 最後に
                public string latest_at;
        }

        [Serializable]
        public class ResponseGardenShop
        {

                /// summary
                public List<ResponseGardenShopSummary> summary;
        }

        /// <summary>
        /// Send passes the callback on and returns nothing, so results arrive only through that
        /// callback.
        /// </summary>
        public class Protocol_GardenShop
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenShop requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenShop>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenShop, ResponseGardenShop>("/garden/shop", requestData, callback, isEncrypt, identify);

                }

        }

}
