/*
 * Supplies the asset bundle, atlas and sprite name from which the base image class loads a
 * consumable icon for the item in itemID.
 */
using CalbeTia;
using CalbeTia.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
	/// <summary>
	/// 浄化アイテムアイコンイメージコンポーネント
	/// </summary>
	public class PurifyItemIconImage : AssetBundleLoadImage
	{
		/// <summary>
		/// 浄化アイテムID
		/// </summary>
		public int itemID;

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
			// An itemID of 12 gives the name "consumable_12".
			return "consumable_" + itemID.ToString();
		}
	}
}
