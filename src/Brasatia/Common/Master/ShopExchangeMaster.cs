using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ショップマスタ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ShopExchangeMaster
    {
        /// <summary>
        /// 商品ID
        /// 0以上の整数
        /// </summary>
        public int product_id;
        /// <summary>
        /// 交換所内の交換商品はカテゴリーで区分けされています。
        /// この区分けに対し、現在表示されているページが、
        /// 交換所のどこのカテゴリーと関連しているかを決めます
        /// 
        /// （例）
        /// 
        /// 交換所券		カテゴリー	ショップマスタ
        /// 巡回券		ショップ		1
        /// 				ガチャ		2
        /// 会得券		シート		3
        /// 				マンダラ	4
        /// </summary>
        public int category;
        /// <summary>
        /// 交換ID
        /// 交換所でカテゴリー別に表示する商品を取得するために使用します。カテゴリー値と合わせて使用してください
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
        /// 交換日数
        /// 交換が行える日数、未使用
        /// </summary>
        public int total_count;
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
