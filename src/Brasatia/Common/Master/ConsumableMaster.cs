using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 消費アイテムマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ConsumableMaster
    {
        /// <summary>
        /// 消費アイテムID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int consumable_id { get; set; }
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// アイテムのタイプ
        /// 1以上の整数
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 概要（短い説明）
        /// 64文字以内の文字列
        /// </summary>
        public string summary { get; set; }
    }
}
