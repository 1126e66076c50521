using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// プレイヤーレベルマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class PlayerLevelMaster
    {
        /// <summary>
        /// レベル
        /// 0以上の整数(0は空欄にしてください)
        /// </summary>
        public int level;
        /// <summary>
        /// 必要経験値
        /// 0以上の整数
        /// </summary>
        public int exp;
        /// <summary>
        /// 最大フレンド数
        /// 0以上の整数
        /// </summary>
        public int max_friend;
        /// <summary>
        /// 最大装備数
        /// 0以上の整数
        /// </summary>
        public int max_equip;
        /// <summary>
        /// 最大配置数
        /// 0以上の整数
        /// </summary>
        public int max_seat;
    }
}
