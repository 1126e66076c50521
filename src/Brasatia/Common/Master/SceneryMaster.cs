using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 情景マスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class SceneryMaster
    {
        /// <summary>
        /// 情景ID
        /// 0以上の整数
        /// </summary>
        public int scenery_id;
        /// <summary>
        /// 情景名
        /// 128文字以内
        /// 情報版インベントリに表示される前提。文字数は8文字キープ。
        /// </summary>
        public string name;
    }
}
