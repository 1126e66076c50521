using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 敵マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EnemyMaster
    {
        /// <summary>
        /// 敵ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int enemy_id { get; set; }
        /// <summary>
        /// 属性
        /// 1以上の整数（ElementTypeの値）
        /// </summary>
        public int element { get; set; }
        /// <summary>
        /// 通常攻撃のタイプ
        /// 1以上の整数（通常攻撃エフェクトの番号）
        /// </summary>
        public int attack_type { get; set; }
    }
}
