/*
 * Names the numeric type values of skill effect rows.
 */
namespace Brasatia.Common.Master
{
    /// <summary>
    /// スキル効果のタイプ（SkillEffectMaster.type）
    /// 1 と 11 はダメージ、2 は回復（BattleController がそう扱う）。固定値の効果は割合の効果に 10 を足した値
    /// </summary>
    public enum SkillEffectType
    {
        PercentagedHeal = 2,
        PercentagedAttackUp = 3,
        PercentagedAttackDown = 4,
        PercentagedDefenceUp = 5,
        PercentagedDefenceDown = 6,
        /// <summary>
        /// Each fixed member is its percentage twin plus 10, e.g. PercentagedHeal 2 gives FixedHeal
        /// 12.
        /// </summary>
        FixedHeal = 12,
        FixedAttackUp = 13,
        FixedAttackDown = 14,
        FixedDefenceUp = 15,
        FixedDefenceDown = 16,
    }
}
