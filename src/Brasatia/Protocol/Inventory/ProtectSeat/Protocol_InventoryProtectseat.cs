/*
 * Sends a seat serial_id with a bool protect flag to "/Inventory/ProtectSeat". It mirrors the
 * equipment version field for field and has an empty reply type, so results come only through the
 * ResponseCommon wrapper.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Inventory.ProtectSeat
{
        /// <summary>
        /// It has the same fields as RequestInventoryProtectequip but is a different type, so one
        /// cannot be passed to the other's Send.
        /// </summary>
        [Serializable]
        public class RequestInventoryProtectseat
        {

                /// シリアルID
                public int serial_id;

                /// 保護設定
                public bool protect;
        }

        [Serializable]
        public class ResponseInventoryProtectseat
        {

        }

        public class Protocol_InventoryProtectseat
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestInventoryProtectseat requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseInventoryProtectseat>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestInventoryProtectseat, ResponseInventoryProtectseat>("/Inventory/ProtectSeat", requestData, callback, isEncrypt, identify);

                }

        }

}
