/*
 * Defines the request and response shapes for buying shop goods and hands them to
 * ProtocolManager.Send with the path "/shop/buycommon". A request lists product ids with
 * quantities, and the response's exchange list uses the shared ShopExchangeResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.Buy {
    [Serializable]
    public class RequestShopBuycommonGoods
    {
        public int product_id;
        public int quantity;
    }

    [Serializable]
    public class RequestShopBuycommon
    {
        public List<RequestShopBuycommonGoods> goods;
    }

    [Serializable]
    public class ResponseShopBuycommon
    {
        public List<ShopExchangeResult> exchange;
    }

    public class Protocol_ShopBuycommon
    {
        /// <summary>
        /// isEncrypt and identify are passed through unchanged; callers that omit them get true and
        /// 0.
        /// </summary>
        public static void Send(RequestShopBuycommon requestData, UnityAction<ResponseCommon<ResponseShopBuycommon>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestShopBuycommon, ResponseShopBuycommon>("/shop/buycommon", requestData, callback, isEncrypt, identify);
        }
    }
}
