using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 初めてフレンドを登録したらもらうボーナスのマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class FirstFriendBonusMaster
    {
        /// <summary>
        /// ボーナスの対象タイプ
        /// 1以上の整数（FriendFirstTypeの値）
        /// </summary>
        public int target_type { get; set; }
        /// <summary>
        /// 日数・回数
        /// 1以上の整数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 報酬の付与タイプ
        /// 1以上の整数
        /// </summary>
        public int object_type { get; set; }
        /// <summary>
        /// 報酬のID（付与タイプに従う）
        /// 0以上の整数
        /// </summary>
        public int object_id { get; set; }
        /// <summary>
        /// 付与数
        /// 1以上の整数
        /// </summary>
        public int object_quantity { get; set; }
        /// <summary>
        /// メッセージ
        /// 256文字以内の文字列
        /// </summary>
        public string message { get; set; }
    }
}
