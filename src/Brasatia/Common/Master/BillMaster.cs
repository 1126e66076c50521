using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 証書（ビル）マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class BillMaster
    {
        /// <summary>
        /// 証書ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int bill_id { get; set; }
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 証書のタイプ
        /// 1以上の整数
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 数える単位
        /// 8文字以内の文字列
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 有効期限
        /// 日時の文字列（期限なしはnull）
        /// </summary>
        public string expire_at { get; set; }
    }
}
