/*
 * Looks up consumable_{itemId} in the Common atlas, e.g. id 7 gives consumable_7, and logs a
 * warning and returns null when it is absent; iconSize is not used.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.U2D;

namespace Brasatia.Helper.Icon
{
    public static class Item
    {
        public static Sprite GetSprite(int itemId, IconSize iconSize = IconSize.M)
        {
            var sprite = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "Common");
            var icon = sprite.GetSprite($"consumable_{itemId}");
            if(icon == null)
            {
                Debug.LogWarning("hotoke icon not found. id=" + itemId);
            }
            return icon;
        }
    }
}
