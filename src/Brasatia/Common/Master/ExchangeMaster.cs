using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 交換マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ExchangeMaster
    {
        /// <summary>
        /// 交換ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int exchange_id { get; set; }
        /// <summary>
        /// 交換元ID（ExchangeFromMasterのfrom_id）
        /// 1以上の整数
        /// </summary>
        public int from_id { get; set; }
        /// <summary>
        /// 交換先ID（ExchangeToMasterのto_id）
        /// 1以上の整数
        /// </summary>
        public int to_id { get; set; }
    }
}
