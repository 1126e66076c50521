/*
 * Loads the portrait sprite named by hotokeID as a plain decimal string, so 105 gives "105", from
 * the hotoke icon bundle with no atlas.
 */
using CalbeTia;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
	public class HotokeIconImage : AssetBundleLoadImage
	{
		public int hotokeID;

		protected override string GetAssetBundleID()
		{
			return AssetbundleID.HOTOKEICON;
		}

		protected override string GetAtlasName()
		{
			return null;
		}

		protected override string GetFileName()
		{
			return hotokeID.ToString();
		}
	}
}
