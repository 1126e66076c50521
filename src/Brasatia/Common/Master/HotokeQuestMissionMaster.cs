namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケ巡礼ミッションマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class HotokeQuestMissionMaster
    {
        /// <summary>
        /// ホトケID
        /// 0以上の整数
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// クエストID
        /// 0以上の整数
        /// </summary>
        public int quest_id;
        /// <summary>
        /// ミッション通し番号
        /// 0以上の整数、同じクエスト、グレードにおいて重複しないこと
        /// </summary>
        public int number;
        /// <summary>
        /// ミッション内容
        /// 64文字以内の文字列
        /// </summary>
        public string title;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int type;
        /// <summary>
        /// クリア条件に利用される値
        /// </summary>
        public int value;
        /// <summary>
        /// (クエストクリア特典として贈られるアイテム)
        /// 0以上の整数
        /// </summary>
        public int object_type;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int object_id;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int object_quantity;
    }
}
