using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベントポイント報酬マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventPointRewardMaster
    {
        /// <summary>
        /// ポイントID（イベントIDと同じ値）
        /// 1以上の整数
        /// </summary>
        public int point_id { get; set; }
        /// <summary>
        /// 報酬に必要な累計ポイント
        /// 1以上の整数
        /// </summary>
        public int point { get; set; }
        /// <summary>
        /// 報酬の番号
        /// 1以上の整数
        /// </summary>
        public int number { get; set; }
        /// <summary>
        /// 報酬の付与タイプ
        /// 1以上の整数
        /// </summary>
        public int object_type { get; set; }
        /// <summary>
        /// 報酬のID（付与タイプに従う）
        /// 0以上の整数
        /// </summary>
        public int object_id { get; set; }
        /// <summary>
        /// 付与数
        /// 1以上の整数
        /// </summary>
        public int object_quantity { get; set; }
    }
}
