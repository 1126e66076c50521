/*
 * Sends a hotoke_id and a quest_id to "/hotokequest/sally", and the reply wraps a shared
 * SallyCommon object.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.HotokeQuest.Sally
{
        /// <summary>
        /// quest_id is a code from the list on the field, counted from 0, while slot and square
        /// numbers elsewhere start at 1. Nothing checks it before sending.
        /// </summary>
        [Serializable]
        public class RequestHotokequestSally
        {

                /// 佛ID
                public int hotoke_id;

                /// クエストの種類(0=物資調達/1=荒野探索/2=役務支援/3=物資不足/4=補給路を断て)
                public int quest_id;
        }

        [Serializable]
        public class ResponseHotokequestSally
        {

                /// 出撃共通オブジェクト
                public Brasatia.Protocol.DataFormat.QuestData.SallyCommon common;
        }

        public class Protocol_HotokequestSally
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokequestSally requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokequestSally>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // Send forwards with encryption on by default.
                        ProtocolManager.Send<RequestHotokequestSally, ResponseHotokequestSally>("/hotokequest/sally", requestData, callback, isEncrypt, identify);

                }

        }

}
