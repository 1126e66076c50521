/*
 * Loads the seat icon sprite named by the seat id's decimal string; iconSize is ignored, and a
 * missing sprite logs a warning and comes back null.
 */
using CalbeTia;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Helper.Icon
{
	public static class Jinza
	{
		public static Sprite GetSprite(int seatId, IconSize iconSize = IconSize.M)
		{
			Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.SEATICON, seatId.ToString());

			if (sprite == null)
			{
				Debug.LogWarning("hotoke icon not found. id=" + seatId);
			}

			return sprite;
		}
	}
}
