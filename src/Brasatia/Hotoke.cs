/*
 * Static lookups for hotoke characters: master rows from MasterDataManager and sprites from asset
 * bundles. Atlas icons come from the Common atlas, with names built from the arguments, and a
 * missing one is logged and returned as null. Other images load one sprite directly from a
 * per-character, icon or gacha bundle, and of these only GetIcon warns when the sprite is missing.
 */
using System.Linq;
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.U2D;

namespace Brasatia
{
    /// <summary>
    /// 仏様情報取得ヘルパー
    /// </summary>
    public static class Hotoke
    {
        const string COMMON_ATLAS_NAME = "Common";
        /// <summary>
        /// マスターを取得
        /// </summary>
        /// <returns>仏様マスター</returns>
        public static HotokeMaster GetMaster(int hotokeId)
        {
            // Single throws when no row, or more than one row, has the id.
            return MasterDataManager.Data.Hotoke.Single(a => a.hotoke_id == hotokeId);
        }

        /// <summary>
        /// マスターを取得
        /// </summary>
        /// <returns>セリフマスター</returns>
        public static SerifMaster GetSerifMaster(int hotokeId, VoiceCategoryId category)
        {
            // Find returns the first row for this id and category, or null when none matches.
            var model = MasterDataManager.Data.Serif.Find((each) => each.hotoke_id == hotokeId && each.category == (int)category);
            return model;
        }

        /// <summary>
        /// アイコンを取得
        /// </summary>
        /// <param name="hotokeId">仏様ID</param>
        /// <returns>仏様アイコン</returns>
        public static Sprite GetIcon(int hotokeId, IconSize iconSize = IconSize.M)
        {
            // The bundle asset is named by the plain id, e.g. 105, and iconSize does not change
            // which sprite loads.
            Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.HOTOKEICON, hotokeId.ToString());
            if (sprite == null)
            {
                Debug.LogWarning("hotoke icon not found. id=" + hotokeId);
            }
            return sprite;
        }

        /// <summary>
        /// タイプアイコンを取得
        /// </summary>
        public static Sprite GetTypeIcon(int typeId)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            // No separator or padding: type 2 gives hotoke_type2.
            var sprite = atlas.GetSprite("hotoke_type" + typeId);
			if (sprite == null)
			{
				Debug.LogWarning("hotoke type icon not found. id=" + typeId);
			}
			return sprite;
        }

        /// <summary>
        /// 属性アイコンを取得
        /// </summary>
        public static Sprite GetElementIcon(int typeId, IconSize iconSize = IconSize.M)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            // The name is element, the id, an underscore and the enum name, e.g. type 3 at size L
            // gives element3_L.
            var sprite = atlas.GetSprite($"element{typeId.ToString()}_{iconSize.ToString()}");
			if (sprite == null)
			{
				Debug.LogWarning("element icon not found. id=" + typeId);
			}
			return sprite;
        }

        /// <summary>
        /// レアリティのアイコンを取得
        /// </summary>
        public static Sprite GetRarityIcon(int rarity, bool isAwoken = false, IconSize iconSize = IconSize.M)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            // Awakened adds m after the rarity, e.g. rarity 4 awakened at size S gives rare4m_S.
            var sprite = atlas.GetSprite($"rare{rarity.ToString()}{(isAwoken == true ? "m" : string.Empty)}_{iconSize.ToString()}");
			if (sprite == null)
			{
				Debug.LogWarning("hotoke rarity icon not found. id=" + rarity);
			}
			return sprite;
        }

        /// <summary>
        /// 制作室の仏様リストアイコン
        /// </summary>
        public static Sprite GetIconFrame(int rarity, bool isAwoken = false, IconSize iconSize = IconSize.M)
        {
            // Rarity 2 reuses the rarity 3 frame, so rarity 2 at size M gives
            // hotoke_rare3_frame_M; other values pass through unchanged.
            if(rarity == 2)
            {
                rarity = 3;
            }
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            var sprite = atlas.GetSprite($"hotoke_rare{rarity.ToString()}{(isAwoken == true ? "m" : string.Empty)}_frame_{iconSize.ToString()}");
            if (sprite == null)
            {
                Debug.LogWarning("hotoke icon frame not found. id=" + rarity);
            }
            return sprite;
        }

        /// <summary>
        /// 仏様リストのSelectの時のフレーム
        /// </summary>
        public static Sprite GetSelectFrame()
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            var sprite = atlas.GetSprite("hotokeactive_frame");
            if (sprite == null)
            {
                Debug.LogWarning("hotoke select frame not found.");
            }
            return sprite;
        }

        /// <summary>
        /// バディの仏様リスト
        /// </summary>
        public static Sprite GetSelectPartner()
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.COMMON, COMMON_ATLAS_NAME);
            var sprite = atlas.GetSprite("icon_lotus_big");
            if (sprite == null)
            {
                Debug.LogWarning("hotoke partner icon not found.");
            }
            return sprite;
        }

        /// <summary>
        /// 登場演出の画像を取得
        /// </summary> 
        public static Sprite GetAppear(int hotokeId)
        {
            // Zero-pads to five digits, e.g. 42 becomes 00042, which both picks the bundle and
            // names the asset.
            string hotokeIdStr = $"{hotokeId:00000}";
            return AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_COMMON_PORTRAIT(hotokeIdStr), hotokeIdStr);
        }

        /// <summary>
        /// 名前プレートアイコン取得
        /// </summary> 
        public static Sprite GetNamePlate(int hotokeId)
        {
            // The per-character bundle takes the raw int id, unlike the padded string used for
            // gacha images.
            return AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(hotokeId), "name_plate");
        }

        /// <summary>
        /// 紹介プレートアイコン取得
        /// </summary> 
        public static Sprite GetIntroductionPlate(int hotokeId)
        {
            // Same five-digit name as GetAppear, but every intro plate shares one bundle.
            string hotokeIdStr = $"{hotokeId:00000}";
            return AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_INTRODUCTION, hotokeIdStr);
        }

        /// <summary>
        /// Separate from Brasatia.Helper.Icon.IconSize; inside this class IconSize means this
        /// nested enum, which is why IconImage passes Hotoke.IconSize.S.
        /// </summary>
        public enum IconSize
        {
            S, M, L
        }

        public enum PortraitSize
        {
            S, L,
        }

        /// <summary>
        /// 台帳の肖像画を取得
        /// </summary>
        public static Sprite GetHotokePortrait(int hotokeId, PortraitSize size)
        {
            string postfix = string.Empty;
            // S maps to portrait_small and L to portrait_large, both loaded from the character's
            // own bundle.
            switch (size)
            {
                case PortraitSize.S:
                    postfix = "portrait_small"; break;
                case PortraitSize.L:
                    postfix = "portrait_large"; break;
            }
            return AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(hotokeId), postfix);
        }

        /// <summary>
        /// レアリティの上限レベルを取得
        /// </summary>
        public static int GetRarityMaxLevel(int rarity)
        {
            // Find picks the first HotokeRarity row with this rarity and reads its max_level.
            return MasterDataManager.Data.HotokeRarity.Find((a) => a.rarity == rarity).max_level;
        }
    }
}
