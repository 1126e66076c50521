using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 称号マスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class TitleMaster
    {
        /// <summary>
        /// 称号ID
        /// 0以上の整数
        /// </summary>
        public int title_id;
        /// <summary>
        /// 称号のカテゴリ
        /// 0以上の整数
        /// </summary>
        public int category;
        /// <summary>
        /// 振号
        /// </summary>
        public string name;
    }
}
