/*
 * Resolves a reward's display name and icon location from a pair of an entity-type code and an id.
 * SetData stores the pair. GetItemName and the three AssetBundleLoadImage overrides each switch on
 * that stored type to pick a master-data table, an asset bundle, an atlas and a file name. The
 * overrides read only the fields SetData writes, so the pair must be set before the base image
 * asks for them. Any type code without a case yields empty strings.
 */
using Brasatia.Common;
using System.Linq;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;


namespace Brasatia.Common
{
    public class RewardIconImage : AssetBundleLoadImage
    {

        /// <summary>
        /// Kept as a raw int so both SetData overloads can write it; values outside GameEntityID
        /// fall through every switch to the empty-string defaults.
        /// </summary>
        private int object_type;
        private int object_id;

        public RewardIconImage()
        {
            return;
        }

        public void SetData(int object_type, int object_id)
        {
            this.object_type = object_type;
            this.object_id = object_id;
        }

        public void SetData(GameEntityID object_type, int object_id)
        {
            this.object_type = (int)object_type;
            this.object_id = object_id;
        }

        /// <summary>
        /// Looks the id up in the master table chosen by type and returns that row's name. First
        /// throws InvalidOperationException when no row has the id, so an unknown id fails here
        /// rather than returning empty.
        /// </summary>
        public string GetItemName()
        {
            switch ((GameEntityID)this.object_type)
            {
                case GameEntityID.CURRENCY:
                    return MasterDataManager.Data.Currency.First((a) => a.currency_id == this.object_id).name;
                case GameEntityID.BILL:
                    return MasterDataManager.Data.Bill.First((a) => a.bill_id == this.object_id).name;
                case GameEntityID.CONSUMABLE:
                    return MasterDataManager.Data.Consumable.First((a) => a.consumable_id == this.object_id).name;
                case GameEntityID.HOTOKE:
                    return MasterDataManager.Data.Hotoke.First((a) => a.hotoke_id == this.object_id).name;
                case GameEntityID.EQUIP:
                    return MasterDataManager.Data.Equip.First((a) => a.equip_id == this.object_id).name;
                case GameEntityID.SEAT:
                    return MasterDataManager.Data.Seat.First((a) => a.seat_id == this.object_id).name;
                case GameEntityID.ICON:
                    return MasterDataManager.Data.PartyIcon.First((a) => a.icon_id == this.object_id).name;
                case GameEntityID.FURNITURE:
                    return MasterDataManager.Data.Furniture.First((a) => a.furniture_id == this.object_id).name;
                case GameEntityID.TITLE:
                    return MasterDataManager.Data.Title.First((a) => a.title_id == this.object_id).name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Currency, bill, consumable and ICON share the common bundle.
        /// </summary>
        protected override string GetAssetBundleID()
        {
            // HOTOKE, EQUIP, SEAT, TITLE and FURNITURE each map to their own bundle; for example,
            // a TITLE reward loads from TITLEICON.
            switch ((GameEntityID)this.object_type)
            {
                case GameEntityID.ICON:
                case GameEntityID.CURRENCY:
                case GameEntityID.BILL:
                case GameEntityID.CONSUMABLE:
                    return CalbeTia.AssetbundleID.COMMON;
                case GameEntityID.HOTOKE:
                    return CalbeTia.AssetbundleID.HOTOKEICON;
                case GameEntityID.EQUIP:
                    return CalbeTia.AssetbundleID.EQUIPICON;
                case GameEntityID.SEAT:
                    return CalbeTia.AssetbundleID.SEATICON;
                case GameEntityID.TITLE:
                    return CalbeTia.AssetbundleID.TITLEICON;
                case GameEntityID.FURNITURE:
                    return CalbeTia.AssetbundleID.GARDEN_FURNITURES;
            }
            return string.Empty;
        }

        protected override string GetAtlasName()
        {
            // Only the common types, TITLE and FURNITURE name an atlas; HOTOKE, EQUIP and SEAT get
            // an empty string here.
            switch ((GameEntityID)this.object_type)
            {
                case GameEntityID.ICON:
                case GameEntityID.CURRENCY:
                case GameEntityID.BILL:
                case GameEntityID.CONSUMABLE:
                    return "Common";
                case GameEntityID.TITLE:
                    return "TitleIcon";
                case GameEntityID.FURNITURE:
                    return "Furnitures";
            }
            return string.Empty;
        }

        protected override string GetFileName()
        {

            // Builds the sprite name from the id, except that every CURRENCY reward shares one
            // fixed sprite whatever its id. Examples: EQUIP 42 gives "00042", TITLE 7 gives
            // "0007", CONSUMABLE 3 gives "consumable_3", ICON 2 gives "element2_L" and HOTOKE 15
            // gives "15".
            switch ((GameEntityID)this.object_type)
            {
                case GameEntityID.CURRENCY:
                    return "item_houjyu_big";
                case GameEntityID.HOTOKE:
                case GameEntityID.SEAT:
                case GameEntityID.FURNITURE:
                    return string.Format("{0}", this.object_id);
                case GameEntityID.EQUIP:
                    return string.Format("{0:D5}", this.object_id);
                case GameEntityID.CONSUMABLE:
                    return string.Format("consumable_{0}", this.object_id);
                case GameEntityID.BILL:
                    return string.Format("bill_{0}", this.object_id);
                case GameEntityID.ICON:
                    return string.Format("element{0}_L", this.object_id);
                case GameEntityID.TITLE:
                    return string.Format("{0:D4}", this.object_id);
            }
            return string.Empty;
        }
    }
}
