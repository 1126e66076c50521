/*
 * Loads the sprite named "eye" from the character common bundle built from this image's Id, with
 * no atlas, by overriding the three AssetBundleLoadImage lookups.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
	public class HotokeEyeImage : AssetBundleLoadImage
	{
		protected override string GetAssetBundleID()
		{
			return AssetbundleID.CHARACTER_COMMON(Id);
		}

		protected override string GetAtlasName()
		{
			return null;
		}

		protected override string GetFileName()
		{
			return "eye";
		}
	}
}
