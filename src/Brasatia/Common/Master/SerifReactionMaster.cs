using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホームセリフ反応マスタ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SerifReactionMaster
    {
        /// <summary>
        /// ホームセリフ反応ID
        /// </summary>
        public int home_serif_reaction_id { get; set; }
        /// <summary>
        /// ホトケID
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// ボイスID
        /// </summary>
        public int voice_id { get; set; }
        /// <summary>
        /// 反応対象ホトケID
        /// </summary>
        public int reaction_hotoke_id { get; set; }
        /// <summary>
        /// セリフテキスト
        /// 文字列は256文字以内必須
        /// </summary>
        public string serif { get; set; }
        /// <summary>
        /// 表情差分使用時の顔テクスチャ
        /// </summary>
        public int face_id { get; set; }
    }
}
