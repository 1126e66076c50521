namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケレベルマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class HotokeLevelMaster
    {
        /// <summary>
        /// レベル
        /// </summary>
        public int level;
        /// <summary>
        /// 合計
        /// </summary>
        public int exp;
    }
}
