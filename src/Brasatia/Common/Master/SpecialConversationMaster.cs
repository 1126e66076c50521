using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 特殊会話マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SpecialConversationMaster
    {
        /// <summary>
        /// 会話ID
        /// </summary>
        public int conversation_id { get; set; }
        /// <summary>
        /// 表示順
        /// </summary>
        public int order_num { get; set; }
        /// <summary>
        /// シーンステップ
        /// </summary>
        public int scene_step { get; set; }
        /// <summary>
        /// ホトケID
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// 会話メッセージ
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 音声ファイルID
        /// </summary>
        public string voice_file { get; set; }
    }
}
