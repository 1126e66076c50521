/*
 * Sets protection on one equipment serial_id through "/Inventory/ProtectEquip". The reply type is
 * empty, so only the ResponseCommon wrapper tells the caller how the call went.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Inventory.ProtectEquip
{
        /// <summary>
        /// protect is a bool here, while the garden protect request uses an int is_protect.
        /// </summary>
        [Serializable]
        public class RequestInventoryProtectequip
        {

                /// シリアルID
                public int serial_id;

                /// 保護設定
                public bool protect;
        }

        [Serializable]
        public class ResponseInventoryProtectequip
        {

        }

        public class Protocol_InventoryProtectequip
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestInventoryProtectequip requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseInventoryProtectequip>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // The route is written with capitals, unlike the lower-case garden and
                        // hotoke routes, and it is passed as is.
                        ProtocolManager.Send<RequestInventoryProtectequip, ResponseInventoryProtectequip>("/Inventory/ProtectEquip", requestData, callback, isEncrypt, identify);

                }

        }

}
