/*
 * Resolves sprites and bundle ids for jintsu equipment art. Equips below super rare share the
 * portrait asset name, others get a still name from the equip id; a chara or hotoke id of zero or
 * less falls back to the equip icon or icon-origin bundles instead of the character's jintsu
 * bundle. Ex rare stills come from a separate still bundle keyed by the padded chara id. The still
 * and effect loaders catch load exceptions, log them and yield null.
 */
using System;
using System.Collections.Generic;
using CalbeTia;
using Brasatia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Helper;
using Brasatia.Helper.Icon;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brasatia.Helper
{
	public static class Jintsu
	{
		static string TAG_PORTRAIT = "portrait";
		static string TAG_STILL = "still";
		static string STILL_FORMAT = "{0}_{1}";

        /// <summary>
        /// For example equip 1203 at super rare or above gives "still_1203"; below it every equip
        /// gets "portrait".
        /// </summary>
        public static string GetStillAssetName(int equipId, EquipRarity rarity)
        {
            if (rarity < EquipRarity.SUPER_RARE)
            {
                return TAG_PORTRAIT;
            }
            return string.Format(STILL_FORMAT, TAG_STILL, equipId);
        }

        /// <summary>
        /// The bundle that GetJintsuStillOrIconOrigin loads from: the icon origin for an equip of no
        /// hotoke, else the hotoke's jintsu bundle.
        /// </summary>
        public static string GetStillAssetBundleID(int hotokeId, int equipId, EquipRarity rarity)
        {
            string bundleId = null;
            string portraitName = GetStillAssetName(equipId, rarity);
            if (hotokeId <= 0)
            {
                bundleId = AssetbundleID.JINTSU_ICONORIGIN;
            }
            else if (hotokeId > 0)
            {
                bundleId = AssetbundleID.CHARACTER_JINTSU(hotokeId, portraitName);
            }

            return bundleId;
        }

		/// <summary>
		/// A new array is built on every get, so callers can't change the list; GetJintsuEffects
		/// loads one sprite per name.
		/// </summary>
		public static string[] EFFECT_ASSET_NAMES
		{
			get { return new string[] { "background", "front_effect", "skill_chara", "skill_name" }; }
		}

		/// <summary>
		/// Ids of zero or less return null without loading; otherwise the name is the id padded to
		/// five digits, so 42 becomes "00042".
		/// </summary>
		public static Sprite GetIconSprite(int equipId, Icon.IconSize iconSize = Icon.IconSize.M)
		{
			if (equipId <= 0)
			{
				return null;
			}
			Debug.LogWarning("GetIconSprite : " + equipId);

			Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.EQUIPICON, string.Format("{0:D5}", equipId));

			if (sprite == null)
			{
				Debug.LogWarning("hotoke icon not found. id=" + equipId);
			}

			return sprite;
		}

		/// <summary>
		/// Same as GetIconSprite but from the icon-origin bundle, with the unpadded id as the name.
		/// </summary>
		public static Sprite GetIconOriginSprite(int equipId)
		{
			if (equipId <= 0)
			{
				return null;
			}

			Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.JINTSU_ICONORIGIN, string.Format("{0}", equipId));

			if (sprite == null)
			{
				Debug.LogWarning("hotoke icon not found. id=" + equipId);
			}

			return sprite;
		}

		public static Sprite GetJintsuStillOrIcon( int charaId, int equipId, EquipRarity rarity )
		{
			if ( charaId <= 0 )
			{
				return GetIconSprite( equipId );
			}

			return GetJintsuStill( charaId, equipId, rarity );
		}

		public static Sprite GetJintsuStillOrIconOrigin(int charaId, int equipId, EquipRarity rarity)
		{
			if (charaId <= 0)
			{
				return GetIconOriginSprite(equipId);
			}

			return GetJintsuStill(charaId, equipId, rarity);
		}

		public static Sprite GetJintsuStill( int charaId, int equipId, EquipRarity rarity )
		{
			if ( charaId <= 0 )
			{
				Debug.LogWarning("charaId = 0 set charaId.");
				return null;
			}

			string name = GetStillAssetName(equipId, rarity);

			Sprite result = null;
			try
            {
				if (EquipRarity.EX_RARE == rarity)
				{
					// Ex rare skips the name above: bundle and asset share one name, so chara 12
					// loads "003_00012_0001".
					var _name = "003_" + charaId.ToString().PadLeft(5, '0') + "_0001";
					result = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.STILL(_name), _name);
				}
				else
				{
					result = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_JINTSU(charaId, name), name);
				}
			}
			catch ( Exception e )
			{
				Debug.LogError( "error message : " + e.Message + "\n StackTrace : " + e.StackTrace );
			}

			return result;
		}

		public static Sprite GetNamePlate(int equipId)
		{
			return AssetBundleManager.LoadAsset<Sprite >(AssetbundleID.EQUIPNAME, equipId.ToString());
		}

		/// <summary>
		/// Every name in EFFECT_ASSET_NAMES gets a key; one whose load throws maps to null, so
		/// callers can read all four keys.
		/// </summary>
		public static Dictionary<string, Sprite> GetJintsuEffects(int equipId)
		{
			Dictionary<string, Sprite> wares = new Dictionary<string, Sprite>();
			foreach (var assetName in EFFECT_ASSET_NAMES)
			{
				try
				{
					wares.Add(assetName, AssetBundleManager.LoadAsset<Sprite >(AssetbundleID.JINTSU_EFFECT(equipId), assetName));
				}
				catch (Exception e)
				{
					Debug.LogError("error message : " + e.Message + "\n StackTrace : " + e.StackTrace);
					wares.Add(assetName, null);
				}
			}

			return wares;
		}
	}
}
