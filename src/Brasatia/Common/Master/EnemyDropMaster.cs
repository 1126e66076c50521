using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 敵ドロップマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EnemyDropMaster
    {
        /// <summary>
        /// 敵ID
        /// 1以上の整数
        /// </summary>
        public int enemy_id { get; set; }
        /// <summary>
        /// ドロップするもののタイプ
        /// 1以上の整数（12:イベントポイント）
        /// </summary>
        public int object_type { get; set; }
        /// <summary>
        /// ドロップ数
        /// 0以上の整数
        /// </summary>
        public int object_quantity { get; set; }
    }
}
