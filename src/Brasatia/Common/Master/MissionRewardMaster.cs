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
        /// 報酬の付与タイプ（object_type）
        /// </summary>
        public const int OBJECT_TYPE_CURRENCY = 1;
        public const int OBJECT_TYPE_BILL = 2;
        public const int OBJECT_TYPE_CONSUMABLE = 3;
        public const int OBJECT_TYPE_HOTOKE = 4;
        public const int OBJECT_TYPE_EQUIP = 5;
        public const int OBJECT_TYPE_SEAT = 6;
        public const int OBJECT_TYPE_PARTY_ICON = 7;
        public const int OBJECT_TYPE_FURNITURE = 8;
        public const int OBJECT_TYPE_TITLE = 10;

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
