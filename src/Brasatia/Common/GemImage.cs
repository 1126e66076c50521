/*
 * Names the gem icon inside the "Common" atlas of the common asset bundle. Small size picks the
 * small file, and any other size picks the big one.
 */
using UnityEngine;

namespace Brasatia.Common
{
    public class GemImage : AssetBundleLoadImage
    {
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
            var name = "item_houjyu_";
            name += size == Size.small ? "small" : "big";

            return name;
        }
    }
}
