/*
 * Sends a list of serial ids to "/shop/sellequip" through ProtocolManager.Send and receives a
 * single ShopExchangeSell rather than a list of results.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.Sellequip {
    /// <summary>
    /// serial_ids is an int array, not a List, in the request shape.
    /// </summary>
    [Serializable]
    public class RequestShopSellequip
    {
        public int[] serial_ids;
    }

    [Serializable]
    public class ResponseShopSellequip
    {
        public ShopExchangeSell exchange;
    }

    public class Protocol_ShopSellequip
    {
        public static void Send(RequestShopSellequip requestData, UnityAction<ResponseCommon<ResponseShopSellequip>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestShopSellequip, ResponseShopSellequip>("/shop/sellequip", requestData, callback, isEncrypt, identify);
        }
    }
}
