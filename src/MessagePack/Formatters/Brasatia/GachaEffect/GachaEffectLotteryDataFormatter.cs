namespace MessagePack.Formatters.Brasatia.GachaEffect
{
    /// <summary>
    /// The gacha effect lottery table, read from its asset as a map keyed by member name.
    /// </summary>
    public sealed class GachaEffectLotteryDataFormatter : DelegatingFormatter<global::Brasatia.GachaEffect.GachaEffectLotteryData> { }
}
