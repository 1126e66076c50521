/*
 * Sends serial ids to "/shop/sellseat" through ProtocolManager.Send, mirroring sellequip in shape,
 * and receives one ShopExchangeSell result.
 */
using System;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.DataFormat.Shop;

namespace Brasatia.Protocol.Shop.Sellseat {
    [Serializable]
    public class RequestShopSellseat
    {
        public int[] serial_ids;
    }

    [Serializable]
    public class ResponseShopSellseat
    {
        public ShopExchangeSell exchange;
    }

    /// <summary>
    /// All options pass straight through to ProtocolManager.Send.
    /// </summary>
    public class Protocol_ShopSellseat
    {
        public static void Send(RequestShopSellseat requestData, UnityAction<ResponseCommon<ResponseShopSellseat>> callback, bool isEncrypt = true, int identify = 0)
        {
            ProtocolManager.Send<RequestShopSellseat, ResponseShopSellseat>("/shop/sellseat", requestData, callback, isEncrypt, identify);
        }
    }
}
