 /*
  * Static lookups for garden furniture: sprites from atlases in asset bundles, the view prefab,
  * master rows, and counts from the player's GameData. Each sprite getter builds the sprite name
  * from the id and, when the atlas has no such sprite, logs a warning and returns null instead of
  * throwing. GetInstance ties these together by cloning the view prefab, setting it up for the id,
  * and flagging wall furniture from the master row. The quantity methods read the furniture and
  * bill lists in GameData and the max_furniture limit from the home response.
  */
 using System.Linq;
 using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.U2D;

namespace Brasatia
{
    public static class Furniture
    {
        public static Sprite GetSprite(int furnitureId, bool isReversed = false)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN_FURNITURES, "Furnitures");
            // The reversed variant is a separate sprite whose name adds _R, e.g. id 12 reversed
            // looks up 12_R.
            var sprite = atlas.GetSprite(furnitureId+(isReversed ? "_R" : string.Empty));
            if (sprite == null)
            {
                Debug.LogWarning("furniture sprite not found. id=" + furnitureId);
            }
            return sprite;
        }

        public static Sprite GetCategoryIcon(int categoryId, bool isSmall)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN, "Garden");
            // The :00 format pads the id to two digits, so category 3 small looks up
            // category03_small and category 12 large looks up category12.
            var sprite = atlas.GetSprite($"category{categoryId:00}{(isSmall ? "_small" : string.Empty)}");
            if (sprite == null)
            {
                Debug.LogWarning("furniture category icon not found. id=" + categoryId);
            }
            return sprite;
        }

        public static Sprite GetSpaceIcon(int categoryId)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN, "Garden");
            // Same two-digit padding: id 5 gives space05.
            var sprite = atlas.GetSprite($"space{categoryId:00}");
            if (sprite == null)
            {
                Debug.LogWarning("furniture space icon not found. id=" + categoryId);
            }
            return sprite;
        }

        public static Sprite GetBaseSprite(FurnitureCategory1 categoryId, bool isSmall)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN, "Garden");
            // The enum is cast to int before padding, so a category with value 7 maps to
            // furniture_base_07 or furniture_base_07_small.
            var sprite = atlas.GetSprite($"furniture_base_{(int)categoryId:00}{(isSmall ? "_small" : string.Empty)}");
            if (sprite == null)
            {
                Debug.LogWarning("furniture base sprite not found. id=" + (int)categoryId + ":" + categoryId);
            }
            return sprite;
        }

        public static Sprite GetBulkSprite(int bulkId)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN_FURNITURES, "Bulks");
            var sprite = atlas.GetSprite(bulkId.ToString());
            if (sprite == null)
            {
                Debug.LogWarning("bulk sprite not found. id=" + bulkId);
            }
            return sprite;
        }

        public static Sprite GetBulkSampleSprite(int bulkId)
        {
            var atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.GARDEN_FURNITURES, "BulkSamples");
            var sprite = atlas.GetSprite($"bulk_sample_{bulkId}");
            if (sprite == null)
            {
                Debug.LogWarning("bulk sample sprite not found. id=" + bulkId);
            }
            return sprite;
        }

        public static Garden.FurnitureView GetPrefab(int furnitureId)
        {
            // Every furniture id shares one FurnitureView prefab; the id appears only in the
            // warning and is applied later through SetView.
            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.GARDEN_FURNITURES, "FurnitureView");
            if(prefab == null)
            {
                Debug.LogWarning("furniture prefab not found. id=" + furnitureId);
            }
            return prefab.GetComponent<Garden.FurnitureView>();
        }

        public static Garden.FurnitureView GetInstance(int furnitureId, Transform parent = null)
        {
            var instance = Object.Instantiate(GetPrefab(furnitureId), parent);
            instance.SetView(furnitureId, false);
            instance.GetComponent<Garden.GardenObjectController>().isWallFurniture =
                GetMaster(furnitureId).category1 == FurnitureCategory1.WALL_FURNITURE; //壁家具は動かしてはならない
            return instance;
        }

        public static int GetCoinQuantity()
        {
            int ID_FURNITURE_COIN = 4;
            // SingleOrDefault gives null, and so 0, when the player holds no bill with id 4, but
            // throws if two entries share that id.
            UserBill model = SingletonObject<GameData>.Instance.bill.SingleOrDefault((a) => a.bill_id == ID_FURNITURE_COIN);
            return model == null ? 0 : model.quantity;
        }

        public static FurnitureMaster GetMaster(int furnitureId)
        {
            // Single throws when no row, or more than one row, has this id.
            return MasterDataManager.Data.Furniture.Single(a => a.furniture_id == furnitureId);
        }

        /// <summary>
        /// 指定された家具IDの所持数を返す
        /// </summary>
        /// <param name="furnitureId">家具ID</param>
        /// <returns>所持している数、所持していない場合には0</returns>
        public static int GetQuantity(int furnitureId)
        {
            // Same rule as the bill lookup: no entry gives 0, and a duplicate entry throws.
            var model = SingletonObject<GameData>.Instance.furniture.SingleOrDefault((a) => a.furniture_id == furnitureId);
            return model == null ? 0 : model.quantity;
        }

        /// <summary>
        /// 指定された家具IDに付随モーションがあるか
        /// </summary>
        /// <param name="furnitureId">家具ID</param>
        public static bool HasMotion(int furnitureId)
        {
            return MasterDataManager.Data.GardenHotokeMotion.Any(a => a.furniture_id == furnitureId);
        }


        /// <summary>
        /// 現在所持している全家具の合計を返す
        /// </summary>
        /// <returns>現在所持している合計</returns>
        public static int GetTotalQuantity()
        {
            // Entries with furniture id 66 are left out, so they never count toward the limit;
            // holding 3 of id 10 and 2 of id 66 gives 3.
            var targetFurnitures = SingletonObject<GameData>.Instance.furniture.Where(each => each.furniture_id != 66).ToList();
            return targetFurnitures.Sum(a => a.quantity);
        }

        /// <summary>
        /// 現在所持できる家具の上限値を返す
        /// </summary>
        /// <returns>現在所持できる上限値</returns>
        public static int GetTotalQuantityLimit()
        {
            return SingletonObject<GameData>.Instance.responseHomeFirst.user.max_furniture;
        }

        /// <summary>
        /// 家具を追加できる残数を返す
        /// </summary>
        /// <returns>残数</returns>
        public static int GetRemainingTotalQuantity()
        {
            // Nothing clamps the result, so holdings above max_furniture give a negative count,
            // e.g. limit 100 with 104 held gives -4.
            return Furniture.GetTotalQuantityLimit() - Furniture.GetTotalQuantity();
        }
    }
}
