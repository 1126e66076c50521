using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケレアリティマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class HotokeRarityMaster
    {
        /// <summary>
        /// レアリティ
        /// 1以上の整数
        /// </summary>
        public int rarity { get; set; }
        /// <summary>
        /// 装備可能数
        /// 0以上の整数
        /// </summary>
        public int equip_slot { get; set; }
        /// <summary>
        /// シート可能数
        /// 0以上の整数
        /// </summary>
        public int seat_slot { get; set; }
        /// <summary>
        /// ホトケの最大レベル
        /// 0以上の整数
        /// </summary>
        public int max_level { get; set; }
    }
}
