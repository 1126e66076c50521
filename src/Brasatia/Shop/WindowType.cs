/*
 * Chooses the window kind; SHOP_COMMON has the same value as SHOP_LIST.
 */
namespace Brasatia.Shop
{
    /// <summary>
    /// 確認・完了ウインドウの種類（一般商品か交換商品か）
    /// </summary>
    public enum WindowType
    {
        SHOP_LIST,
        SHOP_EXCHANGE,
        // セット商品ウインドウでの一般商品の呼び名
        SHOP_COMMON = SHOP_LIST,
    }
}
