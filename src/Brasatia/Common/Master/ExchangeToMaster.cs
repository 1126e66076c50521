using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 交換（合成・消費）先マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class ExchangeToMaster
    {
        /// <summary>
        /// 交換先ID
        /// 1以上の整数
        /// </summary>
        public int to_id { get; set; }
        /// <summary>
        /// もらえるもののタイプ
        /// 1以上の整数
        /// </summary>
        public int object_type { get; set; }
        /// <summary>
        /// もらえるもののID（タイプに従う）
        /// 0以上の整数
        /// </summary>
        public int object_id { get; set; }
        /// <summary>
        /// もらえる数
        /// 1以上の整数
        /// </summary>
        public int object_quantity { get; set; }
    }
}
