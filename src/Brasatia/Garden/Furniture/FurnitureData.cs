/*
 * Combines a furniture item's master records with the player's owned record, and sorts lists of
 * such items. The constructor looks up the furniture master by id. When the item has a shop entry,
 * it follows that entry to its exchange and the exchange's from and to records. Most properties
 * read straight from those records. The owned record is looked up again on every access, so
 * quantity, lock state and bought date follow changes to the user data without rebuilding the
 * object. Sort picks one comparison from the filter settings and applies it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;

namespace Brasatia.Garden.Furniture
{
    [Serializable]
    public class FurnitureData
    {
        /// <summary>
        /// Placed count for this item, set from outside; the sell dialog subtracts it from quantity
        /// to get how many can be sold.
        /// </summary>
        public int settingCount;

        public FurnitureMaster furnitureMaster;

        public ShopFurnitureMaster shopMaster;

        public ExchangeMaster exchange;

        public ExchangeFromMaster exchangeFrom;

        public ExchangeToMaster exchangeTo;

        public FurnitureData(int furnitureId)
        {
            // Single throws if the id has no furniture master or more than one. SingleOrDefault
            // below yields null when the item has no shop entry, which leaves all three exchange
            // fields null.
            furnitureMaster = MasterDataManager.Data.Furniture.Single(a => a.furniture_id == furnitureId);
            shopMaster = MasterDataManager.Data.ShopFurniture.SingleOrDefault(a => a.furniture_id == furnitureId);
            if (shopMaster != null)
            {
                exchange = MasterDataManager.Data.Exchange.Single(a => a.exchange_id == shopMaster.exchange_id);
                exchangeFrom = MasterDataManager.Data.ExchangeFrom.Single(a => a.from_id == exchange.from_id);
                exchangeTo = MasterDataManager.Data.ExchangeTo.Single(a => a.to_id == exchange.to_id);
            }
        }

        public int furnitureId => furnitureMaster.furniture_id;

        public FurnitureCategory1 furnitureType => furnitureMaster.category1;

        public int category => furnitureMaster.category2;

        public int putAreaType => furnitureMaster.put_area_type;

        public int limitNum => furnitureMaster.capacity;

        public string name => furnitureMaster.name;

        public string alias => furnitureMaster.alias;

        public int width => furnitureMaster.width;

        public int height => furnitureMaster.height;

        /// <summary>
        /// Zero when the player owns none of this item.
        /// </summary>
        public int quantity => userData == null ? 0 : userData.quantity;

        public int sellPrice => furnitureMaster.selling_price;

        /// <summary>
        /// Zero for items without a shop entry, because exchangeFrom stays null then.
        /// </summary>
        public int buyPrice => exchangeFrom == null ? 0 : exchangeFrom.object_quantity;

        /// <summary>
        /// Reads userData without a null check, so only use this for owned items; the same holds
        /// for isLocked, and saleDate needs a shop entry.
        /// </summary>
        public string boughtDate => userData.created_at;

        public string saleDate => shopMaster.start_at;

        public bool isLocked => userData.is_protected == 1;

        public bool hasMotion => Brasatia.Furniture.HasMotion(furnitureId);

        public bool isSuggest => shopMaster == null ? false : shopMaster.is_suggest == 1;

        public string description => furnitureMaster.description;

        /// <summary>
        /// Runs a fresh lookup on each access; SingleOrDefault returns null when unowned and throws
        /// if two owned records share the id.
        /// </summary>
        public UserFurniture userData => GameData.Instance.furniture.SingleOrDefault(a => a.furniture_id == furnitureId);

        /// <summary>
        /// 家具リストのソートを行うメソッド.
        /// </summary>
        /// <param name="list">家具リスト.</param>
        /// <param name="filterData">ソート条件.</param>
        /// <param name="isUseBoughtDate">並び替えの際に取得日を使用するか</param>
        public static void Sort(List<FurnitureData> list, FurnitureFilterData filterData, bool isUseBoughtDate)
        {
            Func<FurnitureData, FurnitureData, int> comparisonImplement = null;

            switch (filterData.sortType)
            {
                case FurnitureListSortType.NAME:
                    {
                        // isAscOrDesc true means ascending: with aliases "B" and "A",
                        // Compare("B","A") is positive, so "A" sorts first. False swaps the
                        // arguments for descending.
                        if (filterData.isAscOrDesc)
                        {
                            comparisonImplement = (current, next) => string.Compare(current.alias, next.alias);
                        }
                        else
                        {
                            comparisonImplement = (current, next) => string.Compare(next.alias, current.alias);
                        }
                        break;
                    }
                // NEW_DATE and RECIEVED_DATE build the same comparisons; in both, isUseBoughtDate
                // picks the owned record's created_at over the shop entry's start_at.
                case FurnitureListSortType.NEW_DATE:
                    {
                        if (isUseBoughtDate)
                        {
                            if (filterData.isAscOrDesc)
                            {
                                // Both strings are parsed on every comparison, so each compared
                                // item needs a parsable date and, for bought dates, an owned
                                // record.
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(current.boughtDate), DateTime.Parse(next.boughtDate));
                            }
                            else
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(next.boughtDate), DateTime.Parse(current.boughtDate));
                            }
                        }
                        else
                        {
                            if (filterData.isAscOrDesc)
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(current.saleDate), DateTime.Parse(next.saleDate));
                            }
                            else
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(next.saleDate), DateTime.Parse(current.saleDate));
                            }
                        }
                        break;
                    }
                case FurnitureListSortType.RECIEVED_DATE:
                    {
                        if (isUseBoughtDate)
                        {
                            if (filterData.isAscOrDesc)
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(current.boughtDate), DateTime.Parse(next.boughtDate));
                            }
                            else
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(next.boughtDate), DateTime.Parse(current.boughtDate));
                            }
                        }
                        else
                        {
                            if (filterData.isAscOrDesc)
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(current.saleDate), DateTime.Parse(next.saleDate));
                            }
                            else
                            {
                                comparisonImplement = (current, next) =>
                                DateTime.Compare(DateTime.Parse(next.saleDate), DateTime.Parse(current.saleDate));
                            }
                        }
                        break;
                    }
            }

            // List.Sort is not stable, so items that compare equal, such as ones sharing an alias,
            // may end up in any order.
            list.Sort((current, next) => comparisonImplement(current, next));
        }
    }
}
