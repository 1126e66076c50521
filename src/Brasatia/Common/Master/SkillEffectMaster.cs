using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// スキル効果データ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SkillEffectMaster
    {
        /// <summary>
        /// スキルID
        /// 0以上の整数
        /// </summary>
        public int skill_id;
        /// <summary>
        /// スキル効果
        /// 1以上の整数
        /// </summary>
        public int type;
        /// <summary>
        /// スキルの発動対象
        /// 0以上の整数
        /// </summary>
        public int target;
        /// <summary>
        /// スキルの継続ターン数
        /// 0以上の整数
        /// </summary>
        public int turn;
        /// <summary>
        /// 0〜3まで可能
        /// 整数
        /// </summary>
        public int value1;
        /// <summary>
        /// 0〜3まで可能
        /// 整数
        /// </summary>
        public int value2;
        /// <summary>
        /// 0〜3まで可能
        /// 整数
        /// </summary>
        public int value3;
        /// <summary>
        /// 0〜3まで可能
        /// 整数
        /// </summary>
        public int value4;

        /// <summary>
        /// スキル効果タイプ取得用
        /// </summary>
        [IgnoreMember]
        public SkillEffectType SkillEffectTypeValue
        {
            get
            {
                // Casts the raw integer without validation, so an unknown value becomes an
                // undefined enum member.
                return (SkillEffectType)this.type;
            }
        }
    }
}
