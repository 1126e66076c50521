using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// リーダースキルマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class LeaderSkillMaster
    {
        /// <summary>
        /// ホトケのタイプ
        /// </summary>
        public int hotoke_type;
        /// <summary>
        /// レアリティ
        /// </summary>
        public int rarity;
        /// <summary>
        /// スキルID
        /// </summary>
        public int skill_id;
    }
}
