/*
 * Loads a point item image from the common asset bundle's "Common" atlas. The file name is built
 * from Id, so Id 3 gives "pointItem_3_big".
 */
using UnityEngine;
using CalbeTia;

namespace Brasatia.Common
{
    public class PointItemImage : AssetBundleLoadImage
	{
		public PointItemImage()
		{
		}

        protected override string GetAssetBundleID()
        {
            return AssetbundleID.COMMON;
        }

        protected override string GetAtlasName()
        {
            return "Common";
        }

        protected override string GetFileName()
        {
            return "pointItem_" + Id + "_big";
        }
    }
}
