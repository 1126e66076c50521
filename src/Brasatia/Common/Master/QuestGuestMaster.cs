using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストゲストマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class QuestGuestMaster
    {
        /// <summary>
        /// ゲストID
        /// </summary>
        public int guest_id { get; set; }
        /// <summary>
        /// ホトケID
        /// </summary>
        public int hotoke_id { get; set; }
    }
}
