using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベントポイントマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventPointMaster
    {
        /// <summary>
        /// ポイントID（イベントIDと同じ値）
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int point_id { get; set; }
        /// <summary>
        /// ポイント名
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
    }
}
