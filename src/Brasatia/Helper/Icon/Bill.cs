/*
 * Returns the currency icon from the Common atlas, named by the entity-type prefix for type 2 plus
 * the item id; iconSize does not affect the name.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.U2D;

namespace Brasatia.Helper.Icon
{
    public static class Bill
    {
        public static Sprite GetSprite(int itemId, IconSize iconSize = IconSize.M)
        {
            string prefix = Consts.GameEntityTypeToIconNamePrefix(2);
            var sprite = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "Common");
            var icon = sprite.GetSprite($"{prefix}_{itemId}");
            if (icon == null)
            {
                Debug.LogWarning("Item icon not found. id=" + itemId);
            }
            return icon;
        }
    }
}
