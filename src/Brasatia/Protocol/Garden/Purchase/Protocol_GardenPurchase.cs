/*
 * Buys garden goods: the caller lists product_id and quantity pairs in RequestGardenPurchase and
 * sends them to "/garden/purchase". The reply nests a list of exchanges, each with its own status
 * and with from and to lists of object type, ID and quantity. The reply also holds one garden
 * object of experience and level ints. Send only forwards to ProtocolManager.Send.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Garden.Purchase
{
        /// <summary>
        /// There is one entry per product, and quantity is not checked here, so a zero or negative
        /// count goes out as set.
        /// </summary>
        [Serializable]
        public class RequestGardenPurchaseGoods
        {

                /// 商品ID
                public int product_id;

                /// 個数
                public int quantity;
        }

        [Serializable]
        public class RequestGardenPurchase
        {

                /// goods_array
                public List<RequestGardenPurchaseGoods> goods;
        }

        /// <summary>
        /// It has the same three fields as the sell request goods but is a separate type, so values
        /// must be copied field by field between them.
        /// </summary>
        [Serializable]
        public class ResponseGardenPurchaseExchangeFrom
        {

                /// オブジェクトタイプ
                public int object_type;

                /// オブジェクトID
                public int object_id;

                /// オブジェクト個数
                public int object_quantity;
        }

        /// <summary>
        /// To the from shape it adds object_data as an unparsed string, plus the in_mailbox and
        /// status ints. This status is per delivered item and is separate from the exchange-level
        /// status.
        /// </summary>
        [Serializable]
        public class ResponseGardenPurchaseExchangeTo
        {

                /// オブジェクトタイプ
                public int object_type;

                /// オブジェクトID
                public int object_id;

                /// オブジェクト個数
                public int object_quantity;

                /// データ
                public string object_data;

                /// ストレージに入ったフラグ
                public int in_mailbox;

                /// 挿入に成功したか
                public int status;
        }

        [Serializable]
        public class ResponseGardenPurchaseExchange
        {

                /// ステータス
                public int status;

                /// from_array
                public List<ResponseGardenPurchaseExchangeFrom> from;

                /// to_array
                public List<ResponseGardenPurchaseExchangeTo> to;
        }

        /// <summary>
        /// up_level is an int, not a bool, so it cannot be used directly as a condition in C#.
        /// </summary>
        [Serializable]
        public class ResponseGardenPurchaseGarden
        {

                /// 獲得家具経験値
                public int get_exp;

                /// 家具レベルアップがあったか
                public int up_level;

                /// 家具レベル
                public int level;

                /// 家具経験値
                public int exp;
        }

        [Serializable]
        public class ResponseGardenPurchase
        {

                /// exchange_array
                public List<ResponseGardenPurchaseExchange> exchange;

                /// garden_object
                public ResponseGardenPurchaseGarden garden;
        }

        public class Protocol_GardenPurchase
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestGardenPurchase requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseGardenPurchase>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestGardenPurchase, ResponseGardenPurchase>("/garden/purchase", requestData, callback, isEncrypt, identify);

                }

        }

}
