/*
 * Shows a title icon from the TitleIcon atlas: titleID 0 maps to empty_title, and any other ID to
 * a four-digit name, so 7 becomes 0007.
 */
namespace Brasatia.Common
{
	using CalbeTia;

	/// <summary>
	/// 称号画像使いまわし用
	/// このクラスを継承して良い
	/// </summary>
	public class TitleImage : AssetBundleLoadImage
	{
		/// <summary>
		/// 称号画像
		/// </summary>
		public int titleID;

		protected override string GetAssetBundleID()
		{
			return AssetbundleID.TITLEICON;
		}
	
		protected override string GetAtlasName()
		{
			return "TitleIcon";
		}
	
		protected override string GetFileName()
		{
			return titleID == 0
				? "empty_title"
				: titleID.ToString("D4");
		}
	}
}
