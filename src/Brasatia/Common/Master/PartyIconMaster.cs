using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 巡回パーティアイコンマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class PartyIconMaster
    {
        /// <summary>
        /// 巡回パーティアイコンID
        /// </summary>
        public int icon_id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// ぜんばん説明
        /// </summary>
        public string alias;
        /// <summary>
        /// 表示アイコン
        /// </summary>
        public int image_id;
    }
}
