using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケシートマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SeatMaster
    {
        /// <summary>
        /// シートID
        /// 0以上の整数 (マスタ内で一意)
        /// </summary>
        public int seat_id { get; set; }
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 二つ名
        /// 256文字以内の文字列
        /// </summary>
        public string alias { get; set; }
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// シート積載量
        /// 1以上の整数
        /// </summary>
        public int capacity { get; set; }
        /// <summary>
        /// レアリティ
        /// 1以上の整数
        /// </summary>
        public int rarity { get; set; }
        /// <summary>
        /// シートのタイプ
        /// 1以上の整数（1:真の構え、2:緩みの構え、3:破邪の構え）
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// シートに紐付けたホトケID
        /// 1以上の整数
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// シートに紐付けたホトケに割り当てるスキル
        /// 1以上の整数
        /// </summary>
        public int skill_id { get; set; }
        /// <summary>
        /// シートの売値
        /// 0以上の整数
        /// </summary>
        public int selling_price { get; set; }
        /// <summary>
        /// シート売却時もらえるシート交換用ポイント
        /// 0以上の整数
        /// </summary>
        public int selling_exchange_point { get; set; }
    }
}
