/*
 * Bounds of the hotoke result ranks: rarity 1 gives rank 11, and rarity 5 gives rank 15.
 */
namespace Brasatia.GachaEffect
{
    /// <summary>
    /// ガチャ演出の結果ランク（抽選データのキー）。神通はレアリティ、仏は 10 + レアリティ
    /// </summary>
    public static class GachaEffectIndex
    {
        public const int HOTOKE_LOWEST = 11;
        public const int HOTOKE_HIGHEST = 15;
    }
}
