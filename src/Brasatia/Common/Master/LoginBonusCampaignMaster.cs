using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ログインボーナスキャンペーンマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class LoginBonusCampaignMaster
    {
        /// <summary>
        /// ログインキャンペーンID
        /// 0以上の整数、マスタ内でユニークな値であること(必須パラメータ)
        /// </summary>
        [Key(0)]
        public int login_campaign_id { get; set; }
        /// <summary>
        /// キャンペーンタイトル
        /// 64文字以内の文字列
        /// </summary>
        [Key(1)]
        public string title { get; set; }
        /// <summary>
        /// キャンペーン期間内にプレゼントボックスに配布可能な回数
        /// 0以上の整数 (default:0)
        /// </summary>
        [Key(2)]
        public int is_loop { get; set; }
        /// <summary>
        /// 0以上の整数 (default:0)
        /// </summary>
        [Key(3)]
        public int total_count { get; set; }
        /// <summary>
        /// キャンペーンの開始時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        [Key(4)]
        public string start_at { get; set; }
        /// <summary>
        /// キャンペーンの終了時刻
        /// %Y-%m-%d %H:%M:%S形式
        /// </summary>
        [Key(5)]
        public string end_at { get; set; }
    }
}
