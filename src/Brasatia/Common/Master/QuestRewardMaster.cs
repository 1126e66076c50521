namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエスト報酬マスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestRewardMaster
    {
        /// <summary>
        /// 報酬のグルーピングID
        /// 報酬は1まで
        /// </summary>
        public int reward_id;
        /// <summary>
        /// 番号
        /// 0以上の整数
        /// </summary>
        public int number;
        /// <summary>
        /// 報酬の付与タイプ
        /// 0以上の整数
        /// </summary>
        public int object_type;
        /// <summary>
        /// アイテムID（フォーマットに従う）
        /// 0以上の整数(10:simdata系, 13:item系, 15:patchID系, 16:Ticket系)
        /// </summary>
        public int object_id;
        /// <summary>
        /// 付与数
        /// 0以上の整数
        /// </summary>
        public int object_quantity;
        /// <summary>
        /// ランダムで付与される際のレ
        /// 0以上の整数
        /// </summary>
        public int rate;
    }
}
