using CalbeTia.IAP;
using MessagePack;
using System;
using UnityEngine.Purchasing;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 支払い製品マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class PaymentProductMaster
    {
        /// <summary>
        /// 製品ID
        /// </summary>
        public string product_id;
        /// <summary>
        /// 商品カテゴリID
        /// 0以上の整数
        /// (フリック画面の切り替えのためにクライからは商品一覧で一行づつのMasterを取るので実質、大きな意味はなし)
        /// </summary>
        public int group_id;
        /// <summary>
        /// アイテムID
        /// 0以上の整数
        /// </summary>
        public int item_id;
        /// <summary>
        /// 名称
        /// 16文字以内
        /// </summary>
        public string name;
        /// <summary>
        /// 商品の説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// 商品の金額
        /// 0以上の整数
        /// この金額設定は、プラットフォーマー毎に設定する商品の金額数値と同じ値に合わせて設定しておく
        /// </summary>
        public int price;
        /// <summary>
        /// 商品の購入回数制限
        /// 0以上の整数 || NULL (NULLで回数制限なし)
        /// </summary>
        public int total_count;
        /// <summary>
        /// 商品の1日当たりの購入回数制限
        /// </summary>
        public int daily_count;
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
        /// </summary>
        public string end_at;

        /// <summary>
        /// ストアのデータに変換する
        /// </summary>
        public IAPItemInfo ToStoreData()
        {
            // Every product is registered as a consumable with quantity 1. The price is passed as
            // the integer from the master data, not the store's localized price.
            return new IAPItemInfo
            {
                id = this.product_id,
                description = this.description,
                title = this.name,
                price = this.price,
                quantity = 1,
                type = ProductType.Consumable
            };
        }
    }
}
