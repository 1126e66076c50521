using CalbeTia;

namespace Brasatia.Common
{
    public class ConsumableImage : AssetBundleLoadImage
    {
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
            // Sprites live in the Common atlas under consumable_<Id>, for example consumable_3.
            return "consumable_" + Id.ToString();
        }
    }
}
