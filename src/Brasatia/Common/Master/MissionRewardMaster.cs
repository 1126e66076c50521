using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ミッション報酬マスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class MissionRewardMaster
    {
        /// <summary>
        /// ミッションID
        /// 0以上の整数(クエストの中での表示優先順位など)
        /// </summary>
        public int mission_id;
        /// <summary>
        /// シリアルID
        /// 0以上の整数(序列ごと)
        /// </summary>
        public int serial_id;
        /// <summary>
        /// 報酬の付与タイプ
        /// 0以上の整数(default:0)
        /// </summary>
        public int object_type;
        /// <summary>
        /// アイテムID（フォーマットに従う）
        /// 0以上の整数(ミッション報酬タイプインデックスIDなど)(default:0)
        /// </summary>
        public int object_id;
        /// <summary>
        /// 付与数
        /// 0以上の整数
        /// </summary>
        public int object_quantity;
        /// <summary>
        /// 報酬を付与する際に指定できる値
        /// 0以上の整数(default:0)
        /// </summary>
        public string object_data;
    }
}
