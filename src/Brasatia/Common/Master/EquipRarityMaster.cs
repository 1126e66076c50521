using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 神通（装備）レアリティ別マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EquipRarityMaster
    {
        /// <summary>
        /// レアリティ
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int rarity { get; set; }
        /// <summary>
        /// 強化素材に使える証書ID
        /// カンマ区切りの文字列
        /// </summary>
        public string object_ids { get; set; }
        /// <summary>
        /// 最大レベル
        /// 1以上の整数
        /// </summary>
        public int max_level { get; set; }
        /// <summary>
        /// 攻撃力の強化係数
        /// 1000分率の整数
        /// </summary>
        public int atk_coefficient { get; set; }
        /// <summary>
        /// 防御力の強化係数
        /// 1000分率の整数
        /// </summary>
        public int def_coefficient { get; set; }
        /// <summary>
        /// 覚醒時の攻撃力係数
        /// 1000分率の整数
        /// </summary>
        public int awake_atk_coefficient { get; set; }
        /// <summary>
        /// 覚醒時の防御力係数
        /// 1000分率の整数
        /// </summary>
        public int awake_def_coefficient { get; set; }
        /// <summary>
        /// 強化1回あたりの必要通貨
        /// 0以上の整数
        /// </summary>
        public int glow_money { get; set; }
    }
}
