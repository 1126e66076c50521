/*
 * Returns one fixed small sprite from the Common atlas; neither itemId nor iconSize changes the
 * result.
 */
using UnityEngine;
using UnityEngine.U2D;
using CalbeTia;

namespace Brasatia.Helper.Icon
{
    public static class Gem
    {
        public static Sprite GetSprite(int itemId, IconSize iconSize = IconSize.M)
        {
            var sprite = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, "Common");
            var icon = sprite.GetSprite("item_houjyu_small");
            return icon;
        }
    }
}
