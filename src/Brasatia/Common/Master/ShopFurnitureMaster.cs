using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ご家具券
    /// </summary>
    [MessagePackObject(true)]
    public class ShopFurnitureMaster
    {
        /// <summary>
        /// 家具ID
        /// 0以上の整数
        /// </summary>
        public int furniture_id;
        /// <summary>
        /// 交換ID
        /// 1以上の整数 (0かブランクにするとエラーレスポンス)
        /// 交換券 アイテムの交換IDに記載
        /// </summary>
        public int exchange_id;
        /// <summary>
        /// 在庫数
        /// 1以上の整数 (空欄にできない)
        /// </summary>
        public int count;
        /// <summary>
        /// おすすめ
        /// [おすすめ] 0以上の整数
        /// </summary>
        public int is_suggest;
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
