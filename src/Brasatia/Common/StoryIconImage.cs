/*
 * Loads the story item icon from the Common atlas of the COMMON asset bundle, choosing the small
 * or big sprite by size.
 */
namespace Brasatia.Common
{
	using CalbeTia;

	public class StoryIconImage : AssetBundleLoadImage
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
			// ファイル名のサフィックス
			string suffix = "item_story_";
			suffix += size == AssetBundleLoadImage.Size.small ? "small" : "big";
			return suffix;
		}
	}		
}
