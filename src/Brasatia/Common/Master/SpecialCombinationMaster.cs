using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 特殊組み合わせマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class SpecialCombinationMaster
    {
        /// <summary>
        /// 特殊組み合わせID
        /// </summary>
        public int special_combination_id;
        /// <summary>
        /// ホトケID
        /// </summary>
        public int hotoke_id1;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int hotoke_id2;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int hotoke_id3;
        /// <summary>
        /// セリフID(ホトケ1)
        /// </summary>
        public int voice_id1;
        /// <summary>
        /// セリフID(ホトケ2)
        /// </summary>
        public int voice_id2;
        /// <summary>
        /// セリフID(ホトケ3)
        /// </summary>
        public int voice_id3;
    }
}
