namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストミッションマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestMissionMaster
    {
        /// <summary>
        /// エリアID
        /// 0以上の整数
        /// (area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int area_id;
        /// <summary>
        /// 1以上の整数(QuestMasterと同じ値)
        /// </summary>
        public int grade;
        /// <summary>
        /// クエストID
        /// 0以上の整数
        /// </summary>
        public int quest_id;
        /// <summary>
        /// ミッション通し番号
        /// 0以上の整数
        /// </summary>
        public int number;
        /// <summary>
        /// ミッション内容
        /// 64文字以内の文字列
        /// </summary>
        public string title;
        /// <summary>
        /// クエストクリア特典として贈られるアイテム
        /// 0以上の整数
        /// </summary>
        public int object_type;
        /// <summary>
        /// クエストクリア特典として贈られるアイテム
        /// 0以上の整数
        /// </summary>
        public int object_id;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int object_quantity;
    }
}
