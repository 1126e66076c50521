namespace Brasatia.Common
{
	using CalbeTia;

	/// <summary>
	/// 神通のアイコン画像　Idに神通ID、覚醒画像ならisAwakeningImageを立ててLoadする
	/// </summary>
	public class EquipIconImage : AssetBundleLoadImage
	{
		public bool isAwakeningImage;

		protected override string GetAssetBundleID()
		{
			return AssetbundleID.EQUIPICON;
		}

		/// <summary>
		/// No atlas: the sprite is loaded from the bundle by name.
		/// </summary>
		protected override string GetAtlasName()
		{
			return string.Empty;
		}

		/// <summary>
		/// Five-digit image id, e.g. 42 gives "00042" and awakened 42 gives "10042".
		/// </summary>
		protected override string GetFileName()
		{
			return string.Format("{0:D5}", EquipData.GetEquipImageId(Id, isAwakeningImage));
		}
	}
}
