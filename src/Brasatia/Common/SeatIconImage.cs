/*
 * Asset-bundle image for a seat icon that loads from the SEATICON bundle with no atlas, using the
 * base class's Id as the file name, so Id 123 loads "123".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class SeatIconImage : AssetBundleLoadImage
    {
        public SeatIconImage()
        {
            return;
        }

        protected override string GetAssetBundleID()
        {
            return CalbeTia.AssetbundleID.SEATICON;
        }

        protected override string GetAtlasName()
        {
            return null;
        }

        protected override string GetFileName()
        {
            return this.Id.ToString();
        }
    }
}
