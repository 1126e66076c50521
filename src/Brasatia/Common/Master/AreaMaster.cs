using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストエリア（島）マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class AreaMaster
    {
        /// <summary>
        /// エリアID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int area_id { get; set; }
        /// <summary>
        /// エリア名
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// エリアのタイプ
        /// 1以上の整数（通常クエストかどうかの判別用）
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 開放曜日
        /// 0:常時開放、1以上:曜日クエストとして開放する曜日番号
        /// </summary>
        public int open_day { get; set; }
        /// <summary>
        /// エリア内のクエスト数
        /// 1以上の整数
        /// </summary>
        public int quest_num { get; set; }
        /// <summary>
        /// 最大グレード
        /// 1以上の整数
        /// </summary>
        public int grade_max { get; set; }
    }
}
