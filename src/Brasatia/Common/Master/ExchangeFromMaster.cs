using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 交換（合成・消費）元マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ExchangeFromMaster
    {
        /// <summary>
        /// 交換元ID
        /// 1以上の整数
        /// </summary>
        public int from_id { get; set; }
        /// <summary>
        /// 消費するもののタイプ
        /// 1以上の整数
        /// </summary>
        public int object_type { get; set; }
        /// <summary>
        /// 交換元のID
        /// </summary>
        public int object_id { get; set; }
        /// <summary>
        /// 消費数
        /// 1以上の整数
        /// </summary>
        public int object_quantity { get; set; }
    }
}
