namespace Brasatia.Shop
{
    /// <summary>
    /// ショップのタブ。値はヘッダー画像名 header_title_{n}_txt の番号になる
    /// </summary>
    public enum VIEWMODE
    {
        ITEM,
        DIA,
        EXCHANGE,
        SALE,
        // 商品購入後の戻り先（商品タブ）
        MERCHANDISE = ITEM,
    }
}
