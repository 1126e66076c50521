using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// おしらせマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class NewsMaster
    {
        /// <summary>
        /// 画像ID
        /// 0以上の整数(画像ごとに連番) (必須パラメータ)
        /// </summary>
        public int banner_id { get; set; }
        /// <summary>
        /// 並び順
        /// 0以上の整数 (大きい方が優先度高)
        /// </summary>
        public int priority { get; set; }
        /// <summary>
        /// 画像URL
        /// 128文字以内の文字列
        /// </summary>
        public string uri { get; set; }
        /// <summary>
        /// アクションの種類
        /// 0以上の整数
        /// </summary>
        public int action_type { get; set; }
        /// <summary>
        /// アクション表示対象
        /// 128文字以内の文字列
        /// </summary>
        public string action_value { get; set; }
        /// <summary>
        /// バナー表示回数
        /// 0以上の整数 || NULL(NULLの場合は制限なし。何回でも表示)
        /// </summary>
        public int limit_num { get; set; }
        /// <summary>
        /// バナー表示開始日時
        /// </summary>
        public string open_at { get; set; }
        /// <summary>
        /// バナー表示終了日時
        /// </summary>
        public string close_at { get; set; }
    }
}
