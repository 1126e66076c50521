/*
 * Sends an empty request to "/shop/get" through ProtocolManager.Send and receives purchase
 * summaries in three lists (shop, exchange, payment) plus a user block. Each summary holds a
 * product id, a total count, a daily count and latest_at, which is kept as a string rather than a
 * parsed time.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Shop.Get {
    /// <summary>
    /// Has no fields; the call sends only its path and options.
    /// </summary>
    [Serializable]
    public class RequestShopGet
    {
    }

    [Serializable]
    public class ResponseShopGetSummary_shop
    {
        public int product_id;
        public int total_count;
        public int daily_count;
        public string latest_at;
    }

    [Serializable]
    public class ResponseShopGetSummary_exchange
    {
        public int product_id;
        public int total_count;
        public int daily_count;
        public string latest_at;
    }

    [Serializable]
    public class ResponseShopGetSummary_payment
    {
        /// <summary>
        /// Unlike the shop and exchange summaries, payment products are keyed by a string id.
        /// </summary>
        public string product_id;
        public int total_count;
        public int daily_count;
        public string latest_at;
    }

    [Serializable]
    public class ResponseShopGetUser
    {
        public string birthday;
    }

    [Serializable]
    public class ResponseShopGet
    {
        public List<ResponseShopGetSummary_shop> summary_shop;
        public List<ResponseShopGetSummary_exchange> summary_exchange;
        public List<ResponseShopGetSummary_payment> summary_payment;
        public ResponseShopGetUser user;
    }

    public class Protocol_ShopGet
    {
        public static void Send(RequestShopGet requestData, UnityAction<ResponseCommon<ResponseShopGet>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestShopGet, ResponseShopGet>("/shop/get", requestData, callback, isEncrypt, identify);
        }
    }
}
