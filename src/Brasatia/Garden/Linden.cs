/*
 * Loads Spine skeleton data from the GARDEN_BODAIJYU asset bundle and binds it to a
 * SkeletonAnimation, starting it on stay_01. The constants name stay and tap animations for three
 * numbered sets, and SetLindenAnimation switches the playing animation by name.
 */
using System;
using UnityEngine;
using CalbeTia;
using Spine;
using Spine.Unity;

namespace Brasatia.Garden
{
	public static class Linden
	{
		public const string stay_01 = "01_stay";
		public const string tap_01 = "01_tap";

		public const string stay_02 = "02_stay";
		public const string tap_02 = "02_tap";

		public const string stay_03 = "03_stay";
		public const string tap_03 = "03_tap";

		public static void SetLindenAnimation(this SkeletonAnimation linden, string animationName)
		{
			linden.AnimationName = animationName;
		}

		public static bool Initialize(SkeletonAnimation linden, string layerName = "Default")
		{
			//初期化
			var dataAsset = default(SkeletonDataAsset);
			// If the bundle load throws, the method returns false before the layer or skeleton is
			// touched.
			try
			{
				dataAsset = AssetBundleManager.LoadAsset<SkeletonDataAsset>(AssetbundleID.GARDEN_BODAIJYU, "skeleton");
			}
			catch (Exception)
			{
				return false;
			}

			linden.gameObject.layer = LayerMask.NameToLayer(layerName);

			// When the same asset is already bound, this skips rerunning Initialize and resetting
			// the animation to stay_01.
			if (linden.skeletonDataAsset == dataAsset)
			{
				return true;
			}

			linden.skeletonDataAsset = dataAsset;
			linden.Initialize(overwrite: true);
			linden.SetLindenAnimation(stay_01);

			return true;
		}
	}
}
