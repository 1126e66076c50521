using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// セリフマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SerifMaster
    {
        /// <summary>
        /// ホトケID
        /// 0以上の整数
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// セリフカテゴリ
        /// 0以上の整数
        /// </summary>
        public int category { get; set; }
        /// <summary>
        /// ボイスID
        /// 0以上の整数
        /// </summary>
        public int voice_id { get; set; }
        /// <summary>
        /// セリフテキスト
        /// 文字列は256文字以内必須
        /// </summary>
        public string serif { get; set; }
        /// <summary>
        /// 表情差分使用時の顔テクスチャ
        /// 0以上の整数
        /// </summary>
        public int face_id { get; set; }

    }
}
