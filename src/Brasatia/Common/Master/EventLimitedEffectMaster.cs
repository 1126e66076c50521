using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベント限定効果（特殊演出）マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventLimitedEffectMaster
    {
        /// <summary>
        /// 対象の種類
        /// </summary>
        public enum SourceType
        {
            HOTOKE = 1,
            EQUIP = 2,
            SEAT = 3,
        }

        /// <summary>
        /// イベントID
        /// 1以上の整数
        /// </summary>
        public int event_id { get; set; }
        /// <summary>
        /// 対象の種類
        /// 1以上の整数（SourceTypeの値）
        /// </summary>
        public int source_type { get; set; }
        /// <summary>
        /// 対象のID（ホトケID、装備ID、シートID）
        /// 1以上の整数
        /// </summary>
        public int object_id { get; set; }
    }
}
