/*
 * Holds the garden screen's shared, mutable state: the object being dragged, shop and inventory
 * paging, the current wall, floor and background ids, the latest protocol responses, lists of
 * instantiated GameObjects, and grids of movable and settable cells. Its static helpers look up
 * shop rows in master data and turn a furniture position and size into the grid cells it covers.
 * Duty selection reads two lists that must stay in step: hotoke ids in currentDutyHotokeList and
 * pawns in currentDutyPawnList, matched by the pawn controller's hotokeId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Friend.List;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Garden.Dutyfinish;
using Brasatia.Protocol.Garden.Layoutstart;
using Brasatia.Protocol.Garden.Post;
using Brasatia.Protocol.Garden.Praise;
using Brasatia.Protocol.Garden.Visit;
using UnityEngine;
using Brasatia.Garden.Furniture;

namespace Brasatia.Garden
{
    public class GardenModel {
        public GardenObjectController currentDragObject = null;
        public float clickCounter = 0f;

        /// <summary>
        /// These defaults are only the starting values of currentWallId, currentFloorId and
        /// currentBgId below.
        /// </summary>
        private const int DEFAULT_WALL_ID = 53;
        private const int DEFAULT_FLOOR_ID = 51;
        private const int DEFAULT_BG_ID = 1;

        public const float ORIGIN_X = -0.4f;
        public const float ORIGIN_Y = 6.2f;

        public const float MOVE_UNIT_X  = 0.446f;
        public const float MOVE_UNIT_Y  = -0.18f;

        public const float AVATAR_STAND_MARGIN_Y = -0.24f;

        public const float ORIGIN_WALL_X = 1.61f;
        public const float ORIGIN_WALL_Y = 5.31f;

        public const float MOVE_UNIT_WALL_X  = 0.446f;
        public const float MOVE_UNIT_WALL_XY  = -0.18f;

        public const float MOVE_UNIT_WALL_YY = -0.46f;

        public FurnitureCategory1 settingFurnitureType;
        public int currentShopPage = 1;
        public int selectedInventoryTabNo = 3;
        public int currentInventoryPage = 1;
        public int inventoryAnchorDefaultX = -356;
        public int selectedShopTabNo = 6;

        public int currentWallId = DEFAULT_WALL_ID;
        public int currentFloorId = DEFAULT_FLOOR_ID;
        public int currentBgId = DEFAULT_BG_ID;

        public int backupBgId = 0;

        public ResponseGarden gardenData = new ResponseGarden();
        public Brasatia.Protocol.Garden.Post.ResponseGardenPost gardenPostData = new Brasatia.Protocol.Garden.Post.ResponseGardenPost();
        public ResponseGardenDutyfinish dutyFinishData = new ResponseGardenDutyfinish();
        public ResponseGardenLayoutstart layoutStartData = new ResponseGardenLayoutstart();
        public ResponseFriendList gardenFriendData = new ResponseFriendList();
        public ResponseGardenVisit gardenVisitData = new ResponseGardenVisit();
        public ResponseGardenPraise praiseData = new ResponseGardenPraise();

        /// <summary>
        /// すでにゲームオブジェクトがInstantiateされた現在表示中のインベントリプレハブ
        /// </summary>
        public List<GameObject> currentInventoryPrefabList = new List<GameObject>();

        /// <summary>
        /// フキダシのゲームオブジェクトのリスト
        /// </summary>
        public List<GameObject> currentMessageBaloonList = new List<GameObject>();

        /// <summary>
        /// 現在配置されている家具のゲームオブジェクトのリスト
        /// </summary>
        public List<GameObject> currentFurnitureList = new List<GameObject>();

        /// <summary>
        /// 配置回復中のぺーたん、住居者のリスト
        /// </summary>
        public GameObject[] recoveringPawnList = new GameObject[4];

        /// <summary>
        /// 配置回復中の住居者データリスト
        /// </summary>
        public int[] recoveringHotokeDataList = new int[4];

        /// <summary>
        /// すでにゲームオブジェクトがInstantiateされた現在表示中の家プレハブ
        /// </summary>
        public List<GameObject> currentShopPrefabList = new List<GameObject>();

        /// <summary>
        /// 現在配置されている壁家具のゲームオブジェクトのリスト
        /// </summary>
        public List<GameObject> currentWallFurnitureList = new List<GameObject>();

        /// <summary>
        /// 現在表示している住居者リスト
        /// </summary>
        public List<int> currentHotokeList = new List<int>();

        /// <summary>
        /// 現在表示しているぺーたんのリスト
        /// </summary>
        public List<GameObject> currentPawnList = new List<GameObject>();

        /// <summary>
        /// 輪転機から出てきた直後の回復待ち一時ホトケリスト
        /// </summary>
        public List<int> reserveRecoverHotokeDataList = new List<int>();

        /// <summary>
        /// 家具検索画面に表示する家具のリスト
        /// </summary>
        public List<FurnitureData> furnitureInventoryDataList = new List<FurnitureData>();

        public int movableCellCountInDoor;

        public int movableCellCountOutDoor;
        public int allCellCountInDoor;

        public int allCellCountOutDoor;

        /// <summary>
        /// Indexes must stay within 0..30 on the first axis and 0..34 on the second, or access
        /// throws IndexOutOfRangeException.
        /// </summary>
        public int[,] movableCellList = new int[31, 35];

        public List<GameObject> movableCellViewList = new List<GameObject>();

        public List<CellData> inDoorCellViewList = new List<CellData>();

        public List<CellData> outDoorCellViewList = new List<CellData>();

        /// <summary>
        /// Indexes must stay within 0..31 on the first axis and 0..3 on the second.
        /// </summary>
        public int[,] settableWallCellList = new int[32, 4];

        public List<GameObject> settableWallCellViewList = new List<GameObject>();

        public int setPosX = 0;
        public int setPosY = 0;

        /// <summary>
        /// The two readonly fields can only be assigned in a constructor, so a HotokeViewData keeps
        /// the same wrapped data for its whole life.
        /// </summary>
        [Serializable]
        public class HotokeViewData {
            public int duty_type;
            public int slot_id;
            public int duty_slot;
            public HotokeMaster master;
            public readonly HotokeData hotokeData;
            public readonly UserHotoke userHotoke;

            public HotokeViewData(HotokeMaster master, UserHotoke data) {
                this.master = master;

                hotokeData = new HotokeData(data);

                userHotoke = data;
            }

            /// <summary>
            /// Builds a placeholder whose members are empty objects rather than null, so callers
            /// can read them without null checks.
            /// </summary>
            public HotokeViewData() {
                master = new HotokeMaster();
                hotokeData = new HotokeData(null);
                userHotoke = new UserHotoke();
            }
        }

        public class ShopBulkData
        {
            public ShopFurnitureBulkMaster shopFurnitureBulk;

            /// <summary>
            /// Single throws InvalidOperationException when no row, or more than one row, has this
            /// goods_id, so each bulk id must appear exactly once in master data.
            /// </summary>
            public static ShopBulkData Search(int bulkId) {
                ShopBulkData shopBulkData = new ShopBulkData();
                shopBulkData.shopFurnitureBulk = MasterDataManager.Data.ShopFurnitureBulk.Single(a => a.goods_id == bulkId);
                return shopBulkData;
            }
        }

        public class ShopData
        {
            public ShopFurnitureMaster shopFurniture;
            public ExchangeFromMaster exchangeFrom;
            public ExchangeToMaster exchangeTo;

            /// <summary>
            /// Resolves a chain of lookups: the shop row for the furniture gives an exchange_id,
            /// which is matched against an Exchange row's from_id, and that row's from_id and to_id
            /// select the ExchangeFrom and ExchangeTo rows. Each step uses Single, so a missing or
            /// duplicated row at any link throws.
            /// </summary>
            public static ShopData Search(int furnitureId) {
                var shopData = new ShopData();
                shopData.shopFurniture = MasterDataManager.Data.ShopFurniture.Single(a => a.furniture_id == furnitureId);

                var exchange = MasterDataManager.Data.Exchange.Single(a => a.from_id == shopData.shopFurniture.exchange_id);

                shopData.exchangeFrom = MasterDataManager.Data.ExchangeFrom.Single(a => a.from_id == exchange.from_id);
                shopData.exchangeTo = MasterDataManager.Data.ExchangeTo.Single(a => a.to_id == exchange.to_id);
                return shopData;
            }

            /// <summary>
            /// Works only on an instance built by Search; on a default instance exchangeFrom is
            /// null and this throws NullReferenceException.
            /// </summary>
            public int GetPrice() {
                return exchangeFrom.object_quantity;
            }
        }

        /// <summary>
        /// Sets the starting cell for a new placement, for example FLOOR_FURNITURE starts at (16,
        /// 12). Any category not listed leaves setPosX and setPosY as they were.
        /// </summary>
        public void InitializeFurniturePlacementMode(FurnitureCategory1 furnitureType) {
            switch (furnitureType) {
                case FurnitureCategory1.FLOOR_TILE:
                case FurnitureCategory1.WALL_TILE:
                case FurnitureCategory1.WALL_FURNITURE:
                case FurnitureCategory1.BACKGROUND:
                    setPosX = 0;
                    setPosY = 0;
                    break;
                case FurnitureCategory1.FLOOR_FURNITURE:
                    setPosX = 16;
                    setPosY = 12;
                    break;
                case FurnitureCategory1.LINDEN:
                    setPosX = 27;
                    setPosY = 27;
                    break;
            }
        }

        /// <summary>
        /// The comparison is strict, so reaching the limit exactly is allowed: with 95 held, a
        /// limit of 100 and 5 bought, 100 &gt; 100 is false.
        /// </summary>
        public bool WillOverFurnitureStockLimit(int buyQuantity) {
            return Brasatia.Furniture.GetTotalQuantity() + buyQuantity > Brasatia.Furniture.GetTotalQuantityLimit();
        }

        public List<int> currentDutyHotokeList = new List<int>();

        public List<GameObject> currentDutyPawnList = new List<GameObject>();

        public static List<Vector2> GetFurnitureSizeGrid(GardenObjectController o) {
            return GetFurnitureSizeGrid(o.currentPosX, o.currentPosY, o.currentFurnitureData, o.IsReversed);
        }

        /// <summary>
        /// Only FLOOR_FURNITURE counts as floor furniture here, which decides how a reversed piece
        /// is laid out.
        /// </summary>
        public static List<Vector2> GetFurnitureSizeGrid(int posX, int posY, FurnitureMaster master, bool isReversed = false) {
            return GetFurnitureSizeGrid(posX, posY, master.width, master.height, isReversed, master.category1 == FurnitureCategory1.FLOOR_FURNITURE);
        }

        /// <summary>
        /// Treats (posX, posY) as the corner with the highest coordinates and returns width ×
        /// height cells, or an empty list when either is zero or less. For pos (5, 5), width 2,
        /// height 1: normal gives (5,5),(4,5); reversed floor furniture swaps the axes and gives
        /// (5,5),(5,4); reversed non-floor furniture grows toward higher X and gives (5,5),(6,5).
        /// </summary>
        public static List<Vector2> GetFurnitureSizeGrid(int posX, int posY, int width, int height, bool isReversed = false, bool isFloorFurniture = false) {
            var result = new List<Vector2>();
            for (var i = 0; i < width; i++) {
                for (var j = 0; j < height; j++) {
                    if (isReversed) {
                        if (isFloorFurniture) {
                            result.Add(new Vector2(posX - j, posY - i));
                        }
                        else {
                            result.Add(new Vector2(posX + i, posY - j));
                        }
                    }
                    else {
                        result.Add(new Vector2(posX - i, posY - j));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps only the duty hotoke that have no pawn yet, using GetDutyPawn. When there are num
        /// or fewer, the filtered list is returned whole and in its original order. Otherwise it
        /// goes through Shuffle and the first num are taken, so with 5 free ids and num 3, three of
        /// the five are returned.
        /// </summary>
        public List<int> GetRundomDutyHotokeIds(int num) {
            var dutyHotokeList = currentDutyHotokeList.FindAll(a => GetDutyPawn(a) == null);

            if (dutyHotokeList.Count <= num) {
                return dutyHotokeList;
            }

            var hotokeList = dutyHotokeList.Shuffle();
            return hotokeList.GetRange(0, num);
        }

        /// <summary>
        /// Find returns null when no pawn matches. Each pawn in the list must carry a
        /// GardenObjectController; Unity's GetComponent returns null otherwise, and reading
        /// hotokeId then throws NullReferenceException.
        /// </summary>
        public GameObject GetDutyPawn(int hotokeId) {
            return currentDutyPawnList.Find(a => a.GetComponent<GardenObjectController>().hotokeId == hotokeId);
        }
    }
}
