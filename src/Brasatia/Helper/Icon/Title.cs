/*
 * Loads the title icon atlas on every call and returns the sprite named by the id padded to four
 * digits, so 7 looks up "0007"; iconSize is unused and a miss logs a warning.
 */
using CalbeTia;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Helper.Icon
{
	public static class Title
	{
		public static Sprite GetSprite(int titleId, IconSize iconSize = IconSize.M)
		{
			UnityEngine.U2D.SpriteAtlas atlas = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(AssetbundleID.TITLEICON, "TitleIcon");
			Sprite sprite = atlas.GetSprite(string.Format("{0:D4}", titleId));

			if (sprite == null)
			{
				Debug.LogWarning("title icon not found. id=" + titleId);
			}

			return sprite;
		}
	}
}
