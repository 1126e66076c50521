/*
 * Defines the request and response shapes for a shop exchange and hands them to
 * ProtocolManager.Send with the path "/shop/exchange". The types match the buycommon ones field
 * for field but are separate classes, so the two can change independently.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.Exchange {
    [Serializable]
    public class RequestShopExchangeGoods
    {
        public int product_id;
        public int quantity;
    }

    [Serializable]
    public class RequestShopExchange
    {
        public List<RequestShopExchangeGoods> goods;
    }

    [Serializable]
    public class ResponseShopExchange
    {
        public List<ShopExchangeResult> exchange;
    }

    public class Protocol_ShopExchange
    {
        /// <summary>
        /// The callback receives the response wrapped in ResponseCommon; isEncrypt defaults to
        /// true.
        /// </summary>
        public static void Send(RequestShopExchange requestData, UnityAction<ResponseCommon<ResponseShopExchange>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestShopExchange, ResponseShopExchange>("/shop/exchange", requestData, callback, isEncrypt, identify);
        }
    }
}
