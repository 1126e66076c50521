/*
 * Sends one battle action to "/hotokequest/battle" and gets back a shared BattleCommon object. The
 * static Send only forwards to ProtocolManager.Send.
 */
using System;
using UnityEngine;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Protocol.HotokeQuest.Battle
{
        /// <summary>
        /// No value is checked here. An action outside the listed codes, or a target_slot outside
        /// the listed range, goes out unchanged, so callers must keep to them.
        /// </summary>
        [Serializable]
        public class RequestHotokequestBattle
        {

                /// 戦闘内容(1=攻撃/2=奥義)
                public int action;

                /// 状態確認時の佛ID
                public int hotoke_id;

                /// 攻撃対象のスロット番号(1-8)
                public int target_slot;
        }

        /// <summary>
        /// The reply adds nothing beyond BattleCommon, wrapped in a field named common.
        /// </summary>
        [Serializable]
        public class ResponseHotokequestBattle
        {

                /// 戦闘共通オブジェクト
                public Brasatia.Protocol.DataFormat.QuestData.BattleCommon common;
        }

        public class Protocol_HotokequestBattle
        {

                /// <summary>
                /// 送信
                /// </summary>
                /// <param name="requestData"></param>
                /// <param name="callback"></param>
                public static void Send(RequestHotokequestBattle requestData, UnityEngine.Events.UnityAction<ResponseCommon<ResponseHotokequestBattle>> callback, bool isEncrypt = true, int identify = 0)
                {

                        ProtocolManager.Send<RequestHotokequestBattle, ResponseHotokequestBattle>("/hotokequest/battle", requestData, callback, isEncrypt, identify);

                }

        }

}
