/*
 * Builds the still-image name from Id padded to five digits between a fixed prefix and suffix; for
 * example, Id 42 gives 003_00042_0001. The bundle ID comes from that name through STILL, and no
 * atlas is used.
 */
using Brasatia.Common.Master;
using static CalbeTia.AssetbundleID;

namespace Brasatia.Common
{
    /// <summary>
    /// 覚醒画面背景セット。
    /// </summary>
    public class AwakingStillImage : AssetBundleLoadImage
    {
        protected override string GetAssetBundleID()
        {
            return STILL("003" + "_" + Id.ToString().PadLeft(5, '0') + "_" + "0001");
        }
        protected override string GetAtlasName()
        {
            return null;
        }
        protected override string GetFileName()
        {
            return "003" + "_" + Id.ToString().PadLeft(5, '0') + "_" + "0001";
        }
    }
}
