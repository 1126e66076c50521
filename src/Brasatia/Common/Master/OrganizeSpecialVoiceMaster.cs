using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// Keyed by member name. A row pairs the speaking hotoke with the addressed one; type and
    /// voice_file choose the line.
    /// </summary>
    [MessagePackObject(true)]
    public class OrganizeSpecialVoiceMaster
    {
        /// <summary>
        /// 話しかけた側ホトケID
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// 話しかけられた側ホトケID
        /// </summary>
        public int target_hotoke_id;
        /// <summary>
        /// ボイスタイプ
        /// </summary>
        public int type;
        /// <summary>
        /// 台詞ID
        /// </summary>
        public string voice_file;
    }
}
