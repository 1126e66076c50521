/*
 * Gem currency ids, telling paid gems (1) apart from free gems (2).
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// ジェム（currency_id）
    /// </summary>
    public enum Currency
    {
        PAID_CURRENCY = 1,
        FREE_CURRENCY = 2,
    }
}
