/*
 * Posts an empty request to "/hotokequest/finish", and the reply wraps a shared FinishCommon
 * object.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.HotokeQuest.Finish
{
        [Serializable]
        public class RequestHotokequestFinish
        {

        }

        /// <summary>
        /// Like the sally, forward and battle replies, this one holds a single field named common,
        /// each of a different shared QuestData type.
        /// </summary>
        [Serializable]
        public class ResponseHotokequestFinish
        {

                /// 終了共通オブジェクト
                public Brasatia.Protocol.DataFormat.QuestData.FinishCommon common;
        }

        public class Protocol_HotokequestFinish
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokequestFinish requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokequestFinish>> callback, bool isEncrypt = true, int identify = 0)
                {

                        // Encryption stays on unless the caller passes false.
                        ProtocolManager.Send<RequestHotokequestFinish, ResponseHotokequestFinish>("/hotokequest/finish", requestData, callback, isEncrypt, identify);

                }

        }

}
