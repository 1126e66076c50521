using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// スキルデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class SkillMaster
    {
        /// <summary>
        /// スキルID
        /// 0以上の整数
        /// </summary>
        public int skill_id;
        /// <summary>
        /// スキル名
        /// 文字列は半角64文字以内必須
        /// </summary>
        public string name;
        /// <summary>
        /// 説明
        /// 文字列は半角1024文字以内必須
        /// </summary>
        public string description;
        /// <summary>
        /// スキルコスト
        /// 0,1,2,3
        /// </summary>
        public int cost;
    }
}
