/*
 * Answers who speaks and which voice plays at each display order of a duty conversation. The
 * constructor pulls the conversation out of a response and caches the SpecialConversation master
 * rows that share its id. Conversation 0 alternates between the two hotoke ids; any other
 * conversation looks its answers up in the cached rows by order_num.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brasatia.Common.Master;
using CalbeTia;

namespace Brasatia.Garden {
    /// <summary>
    /// 仕事開始・終了レスポンスの会話情報と、その会話の特殊会話マスタ。
    /// 会話ID 0 は通常会話で、話し手は hotoke_ids の左右が交互に受け持つ
    /// </summary>
    public class SpecialConversationData<T> where T : class {

        /// <summary>
        /// レスポンスの conversation と同じ形
        /// </summary>
        [Serializable]
        public class Conversation {
            public int duty_type;
            public int conversation_id;
            public int[] hotoke_ids;
        }

        [Serializable]
        class ConversationHolder {
            public Conversation conversation;
        }

        public readonly Conversation data;

        readonly List<SpecialConversationMaster> masters;

        /// <summary>
        /// レスポンスの conversation を JSON を通して読み出す
        /// </summary>
        public SpecialConversationData(T response) {
            // Any response type works as long as its serialized JSON carries a conversation field
            // of this shape.
            data = JsonUtility.FromJson<ConversationHolder>(JsonUtility.ToJson(response)).conversation;
            masters = MasterDataManager.Data.SpecialConversation.Where(a => a.conversation_id == data.conversation_id).ToList();
        }

        /// <summary>
        /// 表示順 orderNum の話し手。通常会話では奇数が左(hotoke_ids[0])、偶数が右(hotoke_ids[1])
        /// </summary>
        public int GetHotokeID(int orderNum) {
            if (data.conversation_id == 0) {
                // Example: order 1 gives hotoke_ids[0], order 2 gives hotoke_ids[1], and order 3
                // goes back to hotoke_ids[0].
                return data.hotoke_ids[(orderNum - 1) % 2];
            }
            // First throws when no cached master row has this order number.
            return masters.First(a => a.order_num == orderNum).hotoke_id;
        }

        /// <summary>
        /// 表示順 orderNum の音声（特殊会話マスタの voice_file）
        /// </summary>
        public VoiceId GetVoiceId(int orderNum) {
            // voice_file holds the numeric voice id as text, which is parsed and cast to VoiceId.
            return (VoiceId)int.Parse(masters.First(a => a.order_num == orderNum).voice_file);
        }
    }
}
