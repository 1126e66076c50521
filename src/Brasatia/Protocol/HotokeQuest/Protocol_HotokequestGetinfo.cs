/*
 * Fetches hotoke quest records from "/hotokequest/" with an empty request. The reply nests three
 * list levels: active entries per hotoke_id, each holding quest entries per quest_id, each holding
 * mission entries of number and is_clear. Send forwards to ProtocolManager.Send.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.HotokeQuest
{
        [Serializable]
        public class RequestHotokequest
        {

        }

        /// <summary>
        /// is_clear is an int, so it must be compared with a value before use as a condition.
        /// </summary>
        [Serializable]
        public class ResponseHotokequestActiveQuestMission
        {

                /// ミッションの番号
                public int number;

                /// 成功フラグ(0=失敗/1=成功)
                public int is_clear;
        }

        [Serializable]
        public class ResponseHotokequestActiveQuest
        {

                /// クエストID
                public int quest_id;

                /// ミッション結果一覧
                public List<ResponseHotokequestActiveQuestMission> mission;
        }

        [Serializable]
        public class ResponseHotokequestActive
        {

                /// 佛ID
                public int hotoke_id;

                /// 累計戦績
                public List<ResponseHotokequestActiveQuest> quest;
        }

        /// <summary>
        /// Reaching one mission result means walking active, then quest, then mission, and any
        /// level may be an empty list.
        /// </summary>
        [Serializable]
        public class ResponseHotokequest
        {

                public List<ResponseHotokequestActive> active;
        }

        public class Protocol_Hotokequest
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokequest requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokequest>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // The route ends in a slash with no action name, unlike the sibling quest
                        // routes.
                        ProtocolManager.Send<RequestHotokequest, ResponseHotokequest>("/hotokequest/", requestData, callback, isEncrypt, identify);

                }

        }

}
