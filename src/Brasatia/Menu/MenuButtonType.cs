/*
 * Menu buttons, valued 0 to 16 in declaration order, from HOME to TITLE_BACK.
 */
namespace Brasatia.Menu
{
    /// <summary>
    /// メニューのボタン種別
    /// </summary>
    public enum MenuButtonType
    {
        HOME,
        QUEST,
        FORMATION,
        UPGRADE,
        GARDEN,
        GACHA,
        STORY,
        PROFILE,
        INVENTORY,
        SCENERY,
        TREASURE,
        SHOP,
        FRIENDS,
        CONTACT,
        OPTION,
        LINKAGE,
        TITLE_BACK,
    }
}
