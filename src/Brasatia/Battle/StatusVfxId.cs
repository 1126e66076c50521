namespace Brasatia.Battle
{
    /// <summary>
    /// Buff/debuff effect shown on a battler; None plays nothing.
    /// </summary>
    public enum StatusVfxId
    {
        None,
        AttackUp,
        AttackDown,
        DefeceUp,
        DefenceDown,
        Heal,
    }
}
