namespace Brasatia.Common
{
	using CalbeTia;

	/// <summary>
	/// 属性アイコン　Idに属性を入れてLoadする
	/// </summary>
	public class ElementSymbolImage : AssetBundleLoadImage
	{
		protected override string GetAssetBundleID()
		{
			return AssetbundleID.COMMON;
		}

		protected override string GetAtlasName()
		{
			return "Common";
		}

		/// <summary>
		/// Element 2 gives "element2_M"; large and small sizes use the L and S sprites.
		/// </summary>
		protected override string GetFileName()
		{
			string suffix = size == Size.large ? "L" : size == Size.small ? "S" : "M";
			return "element" + Id + "_" + suffix;
		}
	}
}
