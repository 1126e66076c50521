using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベントクエストのクリア報酬マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventQuestClearRewardMaster
    {
        /// <summary>
        /// イベントID
        /// 1以上の整数
        /// </summary>
        public int event_id { get; set; }
        /// <summary>
        /// クエストID
        /// 1以上の整数
        /// </summary>
        public int quest_id { get; set; }
        /// <summary>
        /// グレード
        /// 1以上の整数
        /// </summary>
        public int grade { get; set; }
        /// <summary>
        /// 報酬の番号
        /// 1以上の整数
        /// </summary>
        public int number { get; set; }
        /// <summary>
        /// 報酬の付与タイプ
        /// 1以上の整数（11:シーン）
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
    }
}
