using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 情景交換マスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class SceneryShopMaster
    {
        /// <summary>
        /// 情景ID
        /// 0以上の整数
        /// </summary>
        public int scenery_id;
        /// <summary>
        /// 交換ID
        /// 1以上の整数 (0は空欄にしてください)
        /// </summary>
        public int exchange_id;
        /// <summary>
        /// 在庫数
        /// 空欄不可
        /// 0以上の整数
        /// </summary>
        public int count;
        /// <summary>
        /// 解放時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        public string start_at;
        /// <summary>
        /// 消滅時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        public string end_at;
    }
}
