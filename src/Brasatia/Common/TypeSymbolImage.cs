/*
 * Shows a type symbol from the Common atlas, named hotoke_type plus the unpadded typeID, so 3
 * gives hotoke_type3.
 */
namespace Brasatia.Common
{
	using CalbeTia;

	/// <summary>
	/// 怪異のstring画像使いまわし用
	/// このクラスを継承して良い
	/// </summary>
	public class TypeSymbolImage : AssetBundleLoadImage
	{
		/// <summary>
		/// 怪異の種類
		/// </summary>
		public int typeID;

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
			return "hotoke_type" + typeID;
		}
	}
}
