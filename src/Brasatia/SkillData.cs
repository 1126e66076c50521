/*
 * Looks up a skill's master row and effect row once, in the constructor, by skill_id, and answers
 * each getter from them with an empty string or zero when a row is missing.
 */
using System.Linq;
using Brasatia.Common.Master;

namespace Brasatia
{
    /// <summary>
    /// スキル１件分　SkillMasterとSkillEffectMasterをskill_idで引く
    /// </summary>
    [System.Serializable]
    public class SkillData
    {
        SkillMaster master;
        SkillEffectMaster effectMaster;

        public SkillData(int skill_id)
        {
            SkillID = skill_id;
            // FirstOrDefault leaves null when no row matches, which every getter below checks
            // before reading.
            master = MasterDataManager.Data.Skill.FirstOrDefault(each => each.skill_id == skill_id);
            effectMaster = MasterDataManager.Data.SkillEffect.FirstOrDefault(each => each.skill_id == skill_id);
        }

        public int SkillID { get; private set; }

        /// <summary>スキル名　マスタにない場合は空文字</summary>
        public string Name
        {
            get { return master != null ? master.name : string.Empty; }
        }

        /// <summary>説明文　マスタにない場合は空文字</summary>
        public string Description
        {
            get { return master != null ? master.description : string.Empty; }
        }

        /// <summary>スキルコスト</summary>
        public int Cost
        {
            get { return master != null ? master.cost : 0; }
        }

        /// <summary>効果ターン数　0は永続</summary>
        public int Trun
        {
            // A missing effect row also yields 0, the same value as a permanent effect.
            get { return effectMaster != null ? effectMaster.turn : 0; }
        }
    }
}
