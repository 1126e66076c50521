using MessagePack;
using System;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 支払いアイテムマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class PaymentItemMaster
    {
        /// <summary>
        /// アイテムID(マスタデータ中で一意)
        /// 0以上の整数
        /// </summary>
        public int item_id;
        /// <summary>
        /// 報酬の付与タイプ
        /// 0以上の整数
        /// </summary>
        public int object_type;
        /// <summary>
        /// アイテムID
        /// 0以上の整数
        /// </summary>
        public int object_id;
        /// <summary>
        /// アイテムの付与個数
        /// 0以上の整数(default:0)
        /// </summary>
        public int object_quantity;
    }
}
