/*
 * Sub-screens of the exchange and sale tabs, with NONE being 0.
 */
namespace Brasatia.Shop
{
    /// <summary>
    /// 交換・売却タブ内のサブ画面
    /// </summary>
    public enum SUB_VIEWMODE
    {
        NONE,
        EQUIP,
        SEAT,
        MATERIAL,
        TICKET,
        LIMITED,
    }
}
