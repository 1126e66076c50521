/*
 * Sells garden objects: RequestGardenSell lists object type, ID and quantity triples and goes to
 * "/garden/sell". The reply holds a single exchange object, not a list as in the purchase reply.
 * That object has a status and from and to lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Sell
{
        /// <summary>
        /// Each triple names an object by type and ID, and nothing here merges duplicates, so two
        /// entries for the same object go out as two.
        /// </summary>
        [Serializable]
        public class RequestGardenSellGoods
        {

                /// オブジェクトタイプ
                public int object_type;

                /// オブジェクトID
                public int object_id;

                /// オブジェクト個数
                public int object_quantity;
        }

        [Serializable]
        public class RequestGardenSell
        {

                /// goods_array
                public List<RequestGardenSellGoods> goods;
        }

        [Serializable]
        public class ResponseGardenSellExchangeFrom
        {

                /// オブジェクトタイプ
                public int object_type;

                /// オブジェクトID
                public int object_id;

                /// オブジェクト個数
                public int object_quantity;
        }

        /// <summary>
        /// Unlike the to entries in the purchase reply, these carry no object_data or in_mailbox
        /// fields; a status int sits beside each item.
        /// </summary>
        [Serializable]
        public class ResponseGardenSellExchangeTo
        {

                /// オブジェクトタイプ
                public int object_type;

                /// オブジェクトID
                public int object_id;

                /// オブジェクト個数
                public int object_quantity;

                /// ステータス
                public int status;
        }

        /// <summary>
        /// The exchange status and the status on each to entry are separate ints, so one can differ
        /// from the other and both are read separately.
        /// </summary>
        [Serializable]
        public class ResponseGardenSellExchange
        {

                /// ステータス
                public int status;

                /// from_array
                public List<ResponseGardenSellExchangeFrom> from;

                /// to_array
                public List<ResponseGardenSellExchangeTo> to;
        }

        [Serializable]
        public class ResponseGardenSell
        {

                /// exchange_object
                public ResponseGardenSellExchange exchange;
        }

        public class Protocol_GardenSell
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenSell requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenSell>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenSell, ResponseGardenSell>("/garden/sell", requestData, callback, isEncrypt, identify);

                }

        }

}
