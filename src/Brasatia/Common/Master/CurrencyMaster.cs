using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 通貨マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class CurrencyMaster
    {
        /// <summary>
        /// 通貨ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int currency_id { get; set; }
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
    }
}
