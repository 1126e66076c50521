/*
 * Static helpers turn a GameEntityID and an id into a display name, an icon load, the owned
 * amount, or the player's age bracket. Names come from master data and counts from the GameData
 * singleton. Age comes from the birthday in responseHomeFirst, measured against
 * TimeSystemManager's clock. Each switch throws UnityException for types it does not list, and the
 * set of handled types differs per method.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Linq;
using UnityEngine;
using Brasatia.Protocol.DataFormat.UserData;
using CalbeTia;
using CalbeTia.Object;
using UnityEngine.UI;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using Brasatia.Protocol.Payment;
using Brasatia.Protocol.Shop.Buy;
using Brasatia.Protocol.Shop.Exchange;
using Brasatia.Protocol.DataFormat.Shop;
using Brasatia.Protocol.Shop.Sellequip;
using Brasatia.Protocol.Shop.Get;
using Brasatia.Protocol.Shop.Sellseat;

namespace Brasatia.Shop
{
    public static class ShopManager
    {

        /// <summary>
        /// Looks the id up in the master table for its type; GEM reads the Currency table and
        /// CURRENCY reads the Bill table. First throws InvalidOperationException when no row has
        /// the id.
        /// </summary>
        public static string getItemName(GameEntityID object_type, int object_id)
        {
            switch (object_type)
            {
                case GameEntityID.GEM:
                    return MasterDataManager.Data.Currency.First((a) => a.currency_id == object_id).name;
                case GameEntityID.CURRENCY:
                    return MasterDataManager.Data.Bill.First((a) => a.bill_id == object_id).name;
                case GameEntityID.ITEM:
                    return MasterDataManager.Data.Consumable.First((a) => a.consumable_id == object_id).name;
                case GameEntityID.CHARACTER:
                    return MasterDataManager.Data.Hotoke.First((a) => a.hotoke_id == object_id).name;
                case GameEntityID.JINTSU:
                    return MasterDataManager.Data.Equip.First((a) => a.equip_id == object_id).name;
                case GameEntityID.JINZA:
                    return MasterDataManager.Data.Seat.First((a) => a.seat_id == object_id).name;
                case GameEntityID.PARTY_ICON:
                    return MasterDataManager.Data.PartyIcon.First((a) => a.icon_id == object_id).name;
                case GameEntityID.FURNITURE:
                    return MasterDataManager.Data.Furniture.First((a) => a.furniture_id == object_id).name;
                case GameEntityID.TITLE:
                    return MasterDataManager.Data.Title.First((a) => a.title_id == object_id).name;
                default:
                    throw new UnityException("object_type is not found. object_type:" + object_type);
            }
        }

        /// <summary>
        /// Extension that fills the icon's asset fields and then calls Load. Cases using the Common
        /// bundle also set atlasName, while CHARACTER, JINTSU and JINZA leave atlasName as it was.
        /// </summary>
        public static void LoadItemIcon(this CommonIconImage commonIcon, GameEntityID object_type, int object_id)
        {
            switch (object_type)
            {
                // GEM always gets the same sprite, whatever object_id is.
                case GameEntityID.GEM:
                    commonIcon.assetBundleID = AssetbundleID.COMMON;
                    commonIcon.atlasName = "Common";
                    commonIcon.fileName = "item_houjyu_big";
                    commonIcon.Load();
                    break;
                case GameEntityID.CURRENCY:
                    commonIcon.assetBundleID = AssetbundleID.COMMON;
                    commonIcon.atlasName = "Common";
                    commonIcon.fileName = string.Format("bill_{0}", object_id);
                    commonIcon.Load();
                    break;
                case GameEntityID.ITEM:
                    commonIcon.assetBundleID = AssetbundleID.COMMON;
                    commonIcon.atlasName = "Common";
                    commonIcon.fileName = string.Format("consumable_{0}", object_id);
                    commonIcon.Load();
                    break;
                case GameEntityID.CHARACTER:
                    commonIcon.assetBundleID = AssetbundleID.HOTOKEICON;
                    commonIcon.fileName = string.Format("{0}", object_id);
                    commonIcon.Load();
                    break;
                case GameEntityID.JINTSU:
                    commonIcon.assetBundleID = AssetbundleID.EQUIPICON;
                    // D5 zero-pads to at least five digits: id 42 gives "00042", while id 123456
                    // stays "123456".
                    commonIcon.fileName = string.Format("{0:D5}", object_id);
                    commonIcon.Load();
                    break;
                case GameEntityID.JINZA:
                    commonIcon.assetBundleID = AssetbundleID.SEATICON;
                    commonIcon.fileName = string.Format("{0}", object_id);
                    commonIcon.Load();
                    break;
                // These three types return without loading anything and without throwing.
                case GameEntityID.PARTY_ICON:
                    break;
                case GameEntityID.FURNITURE:
                    break;
                case GameEntityID.TITLE:
                    break;
                default:
                    throw new UnityException("object_type is not found. object_type:" + object_type);
            }
        }

        /// <summary>
        /// GEM, CURRENCY and ITEM return the matching quantity, or 0 when the player has no entry.
        /// JINTSU and JINZA ignore object_id and return how many entries the equip or seat list
        /// holds. CHARACTER and every other type throw.
        /// </summary>
        public static int getCurrentItemNum(GameEntityID object_type, int object_id)
        {
            switch (object_type)
            {
                case GameEntityID.GEM:
                    var gemData = SingletonObject<GameData>.Instance.currency.FirstOrDefault((a) => a.currency_id == object_id);
                    return gemData == null ? 0 : gemData.quantity;
                case GameEntityID.CURRENCY:
                    var currencyData = SingletonObject<GameData>.Instance.bill.FirstOrDefault((a) => a.bill_id == object_id);
                    return currencyData == null ? 0 : currencyData.quantity;
                case GameEntityID.ITEM:
                    var itemData = SingletonObject<GameData>.Instance.consumable.FirstOrDefault((a) => a.consumable_id == object_id);
                    return itemData == null ? 0 : itemData.quantity;
                case GameEntityID.JINTSU:
                    return SingletonObject<GameData>.Instance.equip.Count;
                case GameEntityID.JINZA:
                    return SingletonObject<GameData>.Instance.seat.Count;
                default:
                    throw new UnityException("object_type is not found. object_type:" + object_type);
            }
        }

        /// <summary>
        /// Returns MIN_AGE_16 below 16, UNDER_19 for 16 through 19, and OVER_20 from 20 up.
        /// DateTime.Parse throws FormatException if the stored birthday cannot be parsed.
        /// </summary>
        public static RestrictedAge getCurrentAgeType()
        {
            var now = TimeSystemManager.Instance.Now;
            var birthDay = System.DateTime.Parse(SingletonObject<GameData>.Instance.responseHomeFirst.user.birthday);
            var age = now.Year - birthDay.Year;
            // A year difference of zero or less is rejected before any adjustment, which happens
            // when the birth year equals or follows the current year.
            if(age <= 0)
            {
                throw new UnityException("Age is Incorrect. age=" + age);
            }
            // Subtracts one while this year's birthday is still ahead: born in June and checked in
            // March, a difference of 16 becomes 15. A 29 February birthday maps to 28 February in
            // non-leap years.
            if (now < birthDay.AddYears(age))
            {
                age--;
            }

            if (age < 16)
            {
                return RestrictedAge.MIN_AGE_16;
            }
            else if (age >= 16 && age <= 19)
            {
                return RestrictedAge.UNDER_19;
            }
            else
            {
                return RestrictedAge.OVER_20;
            }
        }
    }
}
