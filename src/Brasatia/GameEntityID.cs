/// <summary>
/// ゲーム内のモノの種別 (マスタの object_type)
/// </summary>
public enum GameEntityID
{
    CURRENCY = 1,
    BILL = 2,
    CONSUMABLE = 3,
    HOTOKE = 4,
    EQUIP = 5,
    SEAT = 6,
    ICON = 7,
    FURNITURE = 8,
    GEM = 9,
    TITLE = 10,

    // The same kinds under the names the shop and icon helpers use.
    ITEM = CONSUMABLE,
    CHARACTER = HOTOKE,
    JINTSU = EQUIP,
    JINZA = SEAT,
    PARTY_ICON = ICON,
}
