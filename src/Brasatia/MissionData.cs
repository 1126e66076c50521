/*
 * Wraps the player's mission progress rows and joins them with the mission and reward master
 * tables held by MasterDataManager. Joins match on mission_id in both directions: UserToMaster
 * keeps user rows that have a master row and returns those masters, MasterToUser does the reverse,
 * and the reward queries chain the two to filter by status and category. Static helpers map a
 * reward object type to an asset bundle, an atlas, a display name or an icon file name. Instance
 * helpers derive a progress target and a deadline label for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;

namespace Brasatia
{
    [Serializable]
    public class MissionData
    {
        /// <summary>
        /// Callers must assign this before calling MasterToUser, GetUserMission or
        /// GetRewardUserMission, because those methods enumerate it directly.
        /// </summary>
        public List<UserMission> userData;
        bool _initialized = false;
        /// <summary>
        /// An empty list is handled like null, so userData stays unassigned in both cases.
        /// </summary>
        public MissionData(List<UserMission> userData = null)
        {
            if (userData == null) return;
            if (userData.Count == 0) return;
            this.userData = userData;
        }

        /// <summary>
        /// Shows the shared error dialog on failure and returns the flag unchanged, so a caller can
        /// use the call directly as a condition.
        /// </summary>
        private bool IsRequestSuccess(bool IsSuccess)
        {
            if (!IsSuccess)
            {
                CommonDialog.ShowDefaultErrorDialog();
            }
            return IsSuccess;
        }

        public List<MissionMaster> UserToMaster(List<UserMission> userData)
        {
            // AllMissionData copies the master table on every call, and it is called twice for
            // each user row here, once to filter and once to look up. User rows with no master row
            // are dropped without an error, but Single throws if two master rows share a
            // mission_id. The result follows userData order.
            return userData.Where(user => AllMissionData().Any(a => a.mission_id == user.mission_id)).Select(user => AllMissionData().Single(a => a.mission_id == user.mission_id)).ToList();
        }

        public List<UserMission> MasterToUser(List<MissionMaster> missionData)
        {
            // Performs the same join in the other direction: it walks the master list in order,
            // keeps entries that have a user row, and returns those user rows. Single throws if a
            // mission_id has two user rows.
            return missionData.Where(data => userData.Any(a => a.mission_id == data.mission_id)).Select(data => userData.Single(a => a.mission_id == data.mission_id)).ToList();
        }

        public List<MissionMaster> GetRewardMasterMission(MissionCategory missionCategory)
        {
            // Selects every user mission with status 2 (STATUS_COMPLETE), maps it back to its
            // master row, and keeps rows whose group_id equals the category value. The result is
            // in master-table order because MasterToUser walks the master list.
            var userRewardData = MasterToUser(AllMissionData()).Where(a => a.status == 2).ToList<UserMission>();
            return UserToMaster(userRewardData).Where(a => a.group_id == (int)missionCategory).ToList<MissionMaster>();
        }

        public List<UserMission> GetRewardUserMission(MissionCategory missionCategory)
        {
            // Applies the same two filters in the opposite order and returns user rows. The
            // group_id match runs first, in userData order, and the status 2 filter runs second.
            var masterData = UserToMaster(userData).Where(a => a.group_id == (int)missionCategory).ToList<MissionMaster>();
            return MasterToUser(masterData).Where(a => a.status == 2).ToList<UserMission>();
        }

        public List<MissionMaster> AllMissionData()
        {
            // Returns a new list on each call, so callers can add or remove entries without
            // changing the master table.
            return MasterDataManager.Data.Mission.ToList<MissionMaster>();
        }

        public List<MissionMaster> SelectedCategoryMission(MissionCategory missionCategory)
        {
            int category = (int)missionCategory;
            // Filters on the category field, while the two reward queries above filter on
            // group_id.
            return AllMissionData().Where(a => a.category == category).ToList<MissionMaster>();
        }

        public UserMission GetUserMission(int mission_id)
        {
            // Returns null when the player has no row for this mission, and throws if there are
            // two.
            return userData.SingleOrDefault(a => a.mission_id == mission_id);
        }

        public MissionMaster GetMissionMaster(int mission_id)
        {
            // Returns null for a mission_id that is not in the master table.
            return AllMissionData().SingleOrDefault(a => a.mission_id == mission_id);
        }

        public static List<MissionRewardMaster> GetMissionReward(int mission_id)
        {
            // Returns every reward row for the mission, which can be an empty list.
            return MasterDataManager.Data.MissionReward.Where(a => a.mission_id == mission_id).ToList();
        }

        public static string GetAssetBundleID(int objectType)
        {
            // Currency, bill and consumable rewards share the common bundle. Party icons have no
            // case here, so they fall through to the empty-string default.
            switch (objectType)
            {
                case MissionRewardMaster.OBJECT_TYPE_CURRENCY:
                case MissionRewardMaster.OBJECT_TYPE_BILL:
                case MissionRewardMaster.OBJECT_TYPE_CONSUMABLE:
                    return AssetbundleID.COMMON;
                case MissionRewardMaster.OBJECT_TYPE_HOTOKE:
                    return AssetbundleID.HOTOKEICON;
                case MissionRewardMaster.OBJECT_TYPE_EQUIP:
                    return AssetbundleID.EQUIPICON;
                case MissionRewardMaster.OBJECT_TYPE_SEAT:
                    return AssetbundleID.SEATICON;
                case MissionRewardMaster.OBJECT_TYPE_TITLE:
                    return AssetbundleID.TITLEICON;
                case MissionRewardMaster.OBJECT_TYPE_FURNITURE:
                    return AssetbundleID.GARDEN_FURNITURES;

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Lists the six bundles that GetAssetBundleID can return, not counting its empty default.
        /// </summary>
        public static string[] LoadRwardAssetBundles()
        {
            return new string[]
            {
                AssetbundleID.COMMON,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.EQUIPICON,
                AssetbundleID.SEATICON,
                AssetbundleID.TITLEICON,
                AssetbundleID.GARDEN_FURNITURES
            };
        }
        public static string GetAtlasName(int objectType)
        {
            // This mapping differs from the bundle mapping. Party icons resolve to the Common
            // atlas here, while hotoke, equip and seat have no case and return empty.
            switch (objectType)
            {
                case MissionRewardMaster.OBJECT_TYPE_CURRENCY:
                case MissionRewardMaster.OBJECT_TYPE_BILL:
                case MissionRewardMaster.OBJECT_TYPE_CONSUMABLE:
                case MissionRewardMaster.OBJECT_TYPE_PARTY_ICON:
                    return "Common";
                case MissionRewardMaster.OBJECT_TYPE_TITLE:
                    return "TitleIcon";
                case MissionRewardMaster.OBJECT_TYPE_FURNITURE:
                        return "Furnitures";

                default:
                    return string.Empty;
            }
        }

        public static string GetItemName(int object_type, int object_id)
        {
            // Reads the display name from the master table for the given type. First throws when
            // no row has the id. An unknown type raises a UnityException instead of returning
            // empty as the other mappers do.
            switch (object_type)
            {
                case MissionRewardMaster.OBJECT_TYPE_CURRENCY:
                    return MasterDataManager.Data.Currency.First(a => a.currency_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_BILL:
                    return MasterDataManager.Data.Bill.First(a => a.bill_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_CONSUMABLE:
                    return MasterDataManager.Data.Consumable.First(a => a.consumable_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_HOTOKE:
                    return MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_EQUIP:
                    return MasterDataManager.Data.Equip.First(a => a.equip_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_SEAT:
                    return MasterDataManager.Data.Seat.First(a => a.seat_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_PARTY_ICON:
                    return MasterDataManager.Data.PartyIcon.First(a => a.icon_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_FURNITURE:
                        return MasterDataManager.Data.Furniture.First(a => a.furniture_id == object_id).name;
                case MissionRewardMaster.OBJECT_TYPE_TITLE:
                    return MasterDataManager.Data.Title.First(a => a.title_id == object_id).name;
                default:
                    throw new UnityException("object_type is not found. object_type:" + object_type);
            }
        }


        /// <summary>
        /// Builds the sprite name; note that the arguments are object_id first, then type. For
        /// example, equip 42 gives "00042", title 7 gives "0007", consumable 3 gives "consumable_3"
        /// and party icon 2 gives "element2_L". Currency returns one fixed name whatever the id.
        /// </summary>
        public static string GetFileName(int object_id, int objectType)
        {
            switch (objectType)
            {
                case MissionRewardMaster.OBJECT_TYPE_CURRENCY:
                    return "item_houjyu_big";
                case MissionRewardMaster.OBJECT_TYPE_HOTOKE:
                case MissionRewardMaster.OBJECT_TYPE_SEAT:
                case MissionRewardMaster.OBJECT_TYPE_FURNITURE:
                    return string.Format("{0}", object_id);
                case MissionRewardMaster.OBJECT_TYPE_EQUIP:
                    return string.Format("{0:D5}", object_id);
                case MissionRewardMaster.OBJECT_TYPE_CONSUMABLE:
                    return string.Format("consumable_{0}", object_id);
                case MissionRewardMaster.OBJECT_TYPE_BILL:
                    return string.Format("bill_{0}", object_id);
                case MissionRewardMaster.OBJECT_TYPE_PARTY_ICON:
                    return string.Format("element{0}_L", object_id);
                case MissionRewardMaster.OBJECT_TYPE_TITLE:
                    return string.Format("{0:D4}", object_id);
                default:
                    return string.Empty;
            }
        }

        public int ProgressMax(int mission_id)
        {
            // mission_id must exist in the master table, because the looked-up row is dereferenced
            // without a null check.
            MissionMaster missionMaster = GetMissionMaster(mission_id);
            switch (missionMaster.complete_type)
            {
                case MissionMaster.COMP_TYPE_GARDEN_LEVELUP :
                case MissionMaster.COMP_TYPE_PARTY_HOTOKE_RARE :
                case MissionMaster.COMP_TYPE_ALBUM_TEACHING_COMP ://神仏ごとの教義完了
                case MissionMaster.COMP_TYPE_GARDEN_SEAT ://座布団を配置
                case MissionMaster.COMP_TYPE_GARDEN_DECORATION ://部屋の装飾（照明or床or壁）を配置
                case MissionMaster.COMP_TYPE_PARTY_HOTOKE_KIND ://異なる神仏を配置
                case MissionMaster.COMP_TYPE_GARDEN_CUSTUMIZATION ://おしゃれレベル
                    return 1;
                case MissionMaster.COMP_TYPE_DEVOTION : 
                    // complete_value1 is the target count, with 0 treated as 1. For example,
                    // complete_value1 = 5 gives a progress maximum of 5.
                    return missionMaster.complete_value1 == 0 ? 1 : missionMaster.complete_value1;
                case MissionMaster.COMP_TYPE_HOTOKE_LEVELUP ://特定神仏のレベルアップ
                    return missionMaster.complete_value1 == 0 ? 1 : missionMaster.complete_value1;
                default:
                    return 1;
            }
        }
        public string MissionPeriod(MissionMaster missionMaster)
        {
            // Every branch that reaches the format call overwrites this initial value.
            DateTime limitTime = DateTime.Parse("2010-01-01 00:00:00");
            if (missionMaster.category == (int)MissionCategory.DAILY)
            {
                var userMission = GetUserMission(missionMaster.mission_id);

                var today = DateTime.Today;
                // A daily mission ends at the last second of today in local time.
                limitTime = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);
            }
            else if (!string.IsNullOrEmpty(missionMaster.end_at))
            {
                // end_at is parsed using the current culture, and a malformed string throws
                // FormatException.
                limitTime = DateTime.Parse(missionMaster.end_at);
            }
            else
            {
                return "無期限";
            }
            // The format drops seconds, so the daily limit displays as 23:59 today.
            return $"{limitTime:yyyy/MM/dd HH:mm}まで";
        }
    }
}
