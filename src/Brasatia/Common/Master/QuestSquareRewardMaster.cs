namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストスクエア報酬マスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestSquareRewardMaster
    {
        /// <summary>
        /// 0以上の整数(QuestSquareMasterと同じ値)
        /// </summary>
        public int area_id;
        /// <summary>
        /// エリアの中のグレード
        /// </summary>
        public int grade;
        /// <summary>
        /// クエストID
        /// クエストマスタで定義している整数
        /// </summary>
        public int quest_id;
        /// <summary>
        /// マスID
        /// クエストマスタで定義しているもの
        /// </summary>
        public int square_id;
        /// <summary>
        /// 報酬ID（上記参照）
        /// クエストスクエアで定義しているもの
        /// </summary>
        public int reward_id;
    }
}
