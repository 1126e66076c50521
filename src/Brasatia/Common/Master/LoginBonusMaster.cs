using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ログインボーナスマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class LoginBonusMaster
    {
        /// <summary>
        /// ログインキャンペーンID
        /// 0以上の整数、ログインキャンペーンマスタのログインキャンペーンIDに登録されているIdのみ指定可、変更不可(必須パラメータ)
        /// </summary>
        [Key(0)]
        public int login_campaign_id { get; set; }
        /// <summary>
        /// ログイン日数
        /// 0以上の整数、2度同じログイン日数を記載するとエラー
        /// </summary>
        [Key(1)]
        public int count { get; set; }
        /// <summary>
        /// アイテム種別
        /// 0以上の整数
        /// </summary>
        [Key(2)]
        public int object_type { get; set; }
        /// <summary>
        /// アイテムID
        /// 0以上の整数
        /// </summary>
        [Key(3)]
        public int object_id { get; set; }
        /// <summary>
        /// アイテム配布数
        /// 0以上の整数
        /// </summary>
        [Key(4)]
        public int object_quantity { get; set; }
    }
}
