namespace Brasatia.Common.Master
{
    /// <summary>
    /// スキル効果のタイプ（SkillEffectMaster.type）
    /// </summary>
    public enum SkillEffectType
    {
        PercentagedAttackUp = 1,
        FixedAttackUp = 2,
        PercentagedAttackDown = 3,
        FixedAttackDown = 4,
        PercentagedDefenceUp = 5,
        FixedDefenceUp = 6,
        PercentagedDefenceDown = 7,
        FixedDefenceDown = 8,
        PercentagedHeal = 9,
        FixedHeal = 10,
    }
}
