/*
 * Loads the scenery item sprite from the common bundle and the Common atlas, choosing the small or
 * big variant by the base class's size setting.
 */
using Brasatia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class SceneryIconImage : AssetBundleLoadImage
    {
        public SceneryIconImage()
        {
            return;
        }

        protected override string GetAssetBundleID()
        {
            return CalbeTia.AssetbundleID.COMMON;
        }

        protected override string GetAtlasName()
        {
            return "Common";
        }

        protected override string GetFileName()
        {
            // Any size other than small yields "item_scenery_big".
            string result = "item_scenery_";
            result += this.size == AssetBundleLoadImage.Size.small ? "small" : "big";
            return result;

        }
    }
}
