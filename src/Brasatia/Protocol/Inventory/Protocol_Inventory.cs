/*
 * Calls "/Inventory/" with an empty request and an empty response type, so the ResponseCommon
 * wrapper given to the callback is the only result a caller gets.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.Inventory
{
        [Serializable]
        public class RequestInventory
        {

        }

        /// <summary>
        /// With no fields, this type keeps nothing from a reply body.
        /// </summary>
        [Serializable]
        public class ResponseInventory
        {

        }

        public class Protocol_Inventory
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestInventory requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseInventory>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestInventory, ResponseInventory>("/Inventory/", requestData, callback, isEncrypt, identify);

                }

        }

}
