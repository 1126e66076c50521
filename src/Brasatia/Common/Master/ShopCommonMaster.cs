using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 交換所券 アイテム(交換ID)
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ShopCommonMaster
    {
        /// <summary>
        /// 商品ID
        /// 0以上の整数
        /// </summary>
        public int product_id;
        /// <summary>
        /// 交換ID
        /// 0以上の整数
        /// </summary>
        public int exchange_id;
        /// <summary>
        /// 商品名
        /// 64文字以内の文字列
        /// </summary>
        public string name;
        /// <summary>
        /// 商品の説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// 在庫数
        /// 0以上の整数, NULL
        /// </summary>
        public int total_count;
        /// <summary>
        /// 表示順制御
        /// 0以上の整数
        /// </summary>
        public int product_pop;
        /// <summary>
        /// 商品表示開始時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        public string start_at;
        /// <summary>
        /// 商品表示終了時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        public string end_at;
    }
}
