namespace Brasatia.Battle
{
    /// <summary>
    /// Element affinity of an attack: Weak hits the target's weakness, Regist is resisted.
    /// </summary>
    public enum DamageAffinity
    {
        Normal,
        Weak,
        Regist,
    }
}
