/*
 * Holds the four purification item IDs, the slot order in which item windows receive them, name
 * and text lookups through ConsumableData, per-item effect data keyed by ItemID, and the owned
 * count read from GameData. The list order SUGI, HINOKI, HOO, BYAKUDAN assigns slots 0 to 3, and
 * the Index properties return positions in that list, so HooIndex is 2. GetItemsID returns the
 * list itself, so reordering it changes every index property and every window's item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Item
{
    public static class PurifyItemID
    {
        /// <summary>
        /// 灸のID
        /// </summary>
        public const int BYAKUDAN = 1;

        /// <summary>
        /// 濃い煙の灸のID
        /// </summary>
        public const int HOO = 2;

        /// <summary>
        /// 薄い煙の灸のID
        /// </summary>
        public const int HINOKI = 3;

        /// <summary>
        /// 煙の出ない灸のID
        /// </summary>
        public const int SUGI = 4;

        /// <summary>
        /// ItemIDのList <para/>
        /// 何にでもキャスト出来る為、<para/>
        /// 提供用順序
        /// </summary>
        static List<int> itemID = new List<int> { SUGI, HINOKI, HOO, BYAKUDAN };

        /// <summary>
        /// 水准器の浄化アイテム名
        /// </summary>
        public static string ItemName(int id)
        {
            // Builds a temporary ConsumableData from a UserConsumable that has only its ID set;
            // ItemText and ItemSummary use the same pattern.
            var consumableData = new ConsumableData(new UserConsumable {consumable_id = id});
            return consumableData.Name;
        }

        /// <summary>
        /// ItemIDのList<para/>
        /// 各浄化アイテムViewに分配する用
        /// </summary>
        public static List<int> GetItemsID { get { return itemID; } }

        // /// <summary>
        // /// 煙が出ない灸
        // /// </summary>
        public static int SugiIndex { get { return GetItemsID.IndexOf(SUGI); } }

        // /// <summary>
        // /// 薄い煙の灸
        // /// </summary>
        public static int HinokiIndex { get { return GetItemsID.IndexOf(HINOKI); } }

        // /// <summary>
        // /// 濃い煙の灸
        // /// </summary>
        public static int HooIndex { get { return GetItemsID.IndexOf(HOO); } }

        // /// <summary>
        // /// 根っこが付いた灸
        // /// </summary>
        public static int Byakudan { get { return GetItemsID.IndexOf(BYAKUDAN); } }

        /// <summary>
        /// 水準器の浄化アイテム効果
        /// </summary>
        public static string ItemText(int id)
        {
            var consumableData = new ConsumableData(new UserConsumable {consumable_id = id});
            return consumableData.Description;
        }

        /// <summary>
        /// 水準器の浄化アイテム説明文
        /// </summary>
        public static string ItemSummary(int id)
        {
            var consumableData = new ConsumableData(new UserConsumable {consumable_id = id});
            return consumableData.Summary;
        }

        /// <summary>
        /// 水準器に格納した際の使用用データ
        /// </summary>
        public class PurifyItemData
        {
            /// <summary>
            /// For an IS_ALL item, the single confirmation counts the amount as 0.
            /// </summary>
            public readonly bool IS_ALL;
            /// <summary>
            /// Any positive amount of such an item makes the single confirmation promise full
            /// recovery.
            /// </summary>
            public readonly bool IS_COMPLETE_PURIFY;
            /// <summary>
            /// Recovery per unit in the single confirmation's sum, for example 10 for SUGI and 50
            /// for HINOKI.
            /// </summary>
            public readonly int PURIFY_VALLUE;

            public PurifyItemData(bool setIS_ALL, bool setIS_COMPLETE_PURIFY, int setPURIFY_VALLUE)
            {
                IS_ALL = setIS_ALL;
                IS_COMPLETE_PURIFY = setIS_COMPLETE_PURIFY;
                PURIFY_VALLUE = setPURIFY_VALLUE;
            }
        }

        /// <summary>
        /// 浄化アイテムに紐づけたデータ
        /// </summary>
        public static Dictionary<ItemID, PurifyItemID.PurifyItemData> PurifyItemMaster = new Dictionary<ItemID, PurifyItemID.PurifyItemData>()
            {
                { ItemID.ID_01_BYAKUDAN, new PurifyItemData( true,  true, 0) },
                { ItemID.ID_02_HOO, new PurifyItemData( false,  true, 0) },
                { ItemID.ID_03_HINOKI, new PurifyItemData(false,  false, 50) },
                { ItemID.ID_04_SUGI, new PurifyItemData( false,  false, 10) },
            };

        /// <summary>
        /// 指定した浄化アイテムの残量
        /// </summary>
        public static int RetrieveItemCount(int setID)
        {
            // SingleOrDefault throws if two consumable entries share this ID; when there is no
            // entry, the owned count is 0.
            var userdata = SingletonObject<GameData>.Instance.consumable.SingleOrDefault(consumable => consumable.consumable_id == setID);
            return userdata == null ? 0 : userdata.quantity;
        }
    }
}
