/*
 * Wraps one owned equipment record (UserEquip) and combines it with master tables and the global
 * GameData. Identity, stats and level come straight from data; name, rarity and skill ids come
 * from the cached EquipMaster, and max level comes from the rarity master found through that
 * rarity. Skill-derived properties build a fresh SkillData from SkillID on each read. Equip state
 * is found by scanning every hotoke's three equip slots for this item's serial. Static helpers
 * find owned equipment or master rows by serial, hotoke id or equip id.
 */
using System;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{
    [System.Serializable]
    public class EquipData
    {
        /// <summary>
        /// Both masters are cached on first use and reset by SetData.
        /// </summary>
        EquipMaster master;
        EquipRarityMaster rarityMaster;
        /// <summary>
        /// Fallback for MaxLevel when no rarity master row matches the equipment's rarity.
        /// </summary>
        const int MAX_LEVEL_EX = 1;

        /// <summary>
        /// A value of -1 means no override, so EquippedHotokeId searches GameData instead.
        /// </summary>
        int default_hotoke_id = -1;

        public EquipData(UserEquip value = null)
        {
            if (value != null)
            {
                SetData(value);
            }
        }
        public UserEquip data { get; private set; }
        public SkillData skillData { get; private set; }

        public static UserEquip GetUserEquip(int serial_id)
        {
            // SingleOrDefault returns null when no owned equipment has this serial and throws if
            // more than one does.
            var result = SingletonObject<GameData>.Instance.equip.SingleOrDefault(a => a.serial_id == serial_id);
            return result;
        }

        public static int GetEquipImageId(int id,bool isAwakeningImage)
        {
            // Awakened art uses the id offset by 10000: id 25 gives 10025, and otherwise stays 25.
            return isAwakeningImage ? 10000 + id : id;
        }
        public static EquipData SetSerialGetEquip(int serial_id)
        {
            var result = SingletonObject<GameData>.Instance.equip.SingleOrDefault(a => a.serial_id == serial_id);
            return result != null ? new EquipData(result) : null;
        }

        public void SetData(UserEquip value)
        {
            data = value;
            master = null;
            rarityMaster = null;
        }

        public void ChangeProtected(bool isProtected)
        {
            // Stored as 1 for true and 0 for false, the same form IsProtected returns.
            data.is_protected = Convert.ToInt32(isProtected);
        }

        public EquipMaster GetMasterData()
        {
            if (master == null)
            {
                master = MasterDataManager.Data.Equip.Find(each =>
                    each.equip_id == data.equip_id
                );
            }

            return master;
        }

        public static EquipMaster GetMasterDataWithHotokeId(int hotoke_id)
        {
            // SingleOrDefault returns null when no row has this hotoke_id and throws when several
            // do.
            return MasterDataManager.Data.Equip.SingleOrDefault(a => a.hotoke_id == hotoke_id);
        }
        public static EquipMaster GetMasterDataWithEquipId(int equip_id)
        {
            return MasterDataManager.Data.Equip.SingleOrDefault(a => a.equip_id == equip_id);
        }

        public EquipRarityMaster GetRarityMasterData()
        {
            if (rarityMaster == null)
            {
                // Depends on GetMasterData, so data must be set and an equip master row must exist
                // before the rarity can be read.
                rarityMaster = MasterDataManager.Data.EquipRarity.Find(each =>
                    each.rarity == GetMasterData().rarity
                );
            }

            return rarityMaster;
        }

        public SkillData GetSkillData()
        {
            // A new SkillData replaces skillData on every call; each read of Alias, Description,
            // Cost or Turn triggers one.
            skillData = new SkillData(SkillID);
            return skillData;
        }
        TimeSpan GetCreatedAt(DateTime now)
        {
            var nowDate = DateTime.Parse(data.created_at);
            // Elapsed time since creation: an item created one hour before now gives 3600 in
            // CreatedAt.
            return now - nowDate;
        }


        public long CreatedAt
        {
            get
            {
                return (long)GetCreatedAt(TimeSystemManager.Instance.Now).TotalSeconds;
            }
        }
        public int Level
        {
            get
            {
                return data.level;
            }
        }

        /// <summary>ドロッパーに必須　いまのエンチャントのレベル/max</summary>
        public int MaxLevel
        {
            get
            {
                // Both calls hit the cache once the row is found; without a matching row the
                // result is MAX_LEVEL_EX, which is 1.
                return GetRarityMasterData() != null ? GetRarityMasterData().max_level : MAX_LEVEL_EX;
            }
        }

        /// <summary>覚醒必須　強化にひっかかる。進化用の覚醒に引っかかる。</summary>
        public int Rarity
        {
            get
            {
                return GetMasterData().rarity;
            }
        }
        /// <summary>アイコンドロッパーに必須</summary>
        public int TotalStatus
        {
            get
            {
                return (Atk + Def);
            }
        }


        /// <summary>アイコンドロッパーに必須</summary>
        public int Atk
        {
            get
            {
                return data.atk;
            }
        }

        /// <summary>アイコンドロッパーに必須</summary>
        public int Def
        {
            get
            {
                return data.def;
            }
        }

        /// <summary>ドロップに必要・画像に必要</summary>
        public int SerialID
        {
            get
            {
                return data.serial_id;
            }
        }
        /// <summary>アイコンドロッパーに必須・抜き身画像に必須</summary> 
        public string EquipName
        {
            get
            {
                return GetMasterData().name;
            }
        }

        public int EquipID
        {
            get
            {
                return GetMasterData().equip_id;
            }
        }

        public int IsAwakening
        {
            get
            {
                return data.is_awakened;
            }
        }

        public bool IsAwakeningImage
        {
            get
            {
                // Any nonzero flag counts as the awakened image.
                return data.is_awakened_image == 0 ? false : true;
            }
        }

        public bool IsChangeImage
        {
            get
            {
                // Level 1 keeps the base image; level 2 and above return true.
                return data.level > 1;
            }
        }


        /// <summary>陣瞬表示（3）のherotypeのポジションに光を当てる</summary>
        public int IsEquipped
        {
            get
            {
                // Returns 1 when any hotoke holds this serial in any of its three slots, and 0
                // otherwise.
                return SingletonObject<GameData>.Instance.hotoke.Any(each => each.equip_slot1 == this.SerialID || each.equip_slot2 == this.SerialID || each.equip_slot3 == this.SerialID)?1:0;
            }
        }

        /// <summary>陣瞬表示（3）のherotypeのポジションに光を当てる２　陣瞬持ってるか否かで変える</summary>
        public int IsHaveSkill
        {
            get
            {
                return GetMasterData().skill_id == 0 ? 0 : 1;
            }
        }
        
        /// <summary>今IsProtectedされているか。</summary>
        public int IsProtected 
        {
            get
            {
                return data.is_protected;
            }
        }

        /// <summary>お気に入りセットかどうかをを返す</summary>
        public static int IsFavoriteSerial 
        {
            get
            {
                return SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id;
            }
        }
        public static EquipData IsFavoriteEquipData
        {
            get
            {
                // Null when the favorite serial matches no owned equipment.
                return SetSerialGetEquip(SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id);
            }
        }
        
        public int EquippedHotokeId
        {   
            get
            {   
                // A value set through the setter, including 0, takes precedence over the slot
                // search.
                if (default_hotoke_id > -1) return default_hotoke_id;
                var hotoke = SingletonObject<GameData>.Instance.hotoke.FirstOrDefault(each => each.equip_slot1 == this.SerialID || each.equip_slot2 == this.SerialID || each.equip_slot3 == this.SerialID);
              
                // Returns 0 when no hotoke holds the item; if several hold it, the first match
                // wins.
                return hotoke == null ? 0 : hotoke.hotoke_id;
            }  
            set{
                default_hotoke_id = value;
            }
        }
       
        /// <summary>多段階別名(仏器)表示に必須。スキルの名前を返す。</summary>
        public string Alias
        {
            get
            {
                return GetSkillData().Name;
            }
        }

        /// <summary>ヘルプに必須、覚醒確認にに必須　index</summary>
        public int SkillID
        {
            get
            {
                // An awakened item (is_awakened nonzero) uses the master row's awake_skill_id; any
                // other item uses skill_id.
                return this.IsAwakening == 0 ? GetMasterData().skill_id : GetMasterData().awake_skill_id;
            }
        }

        /// <summary>覚醒確認と説明文に必須  説明文</summary>
        public string Description
        {
            get
            {
                return GetSkillData().Description;
            }
        }

        /// <summary>陣瞬表示 コスト</summary>
        public int Cost
        {
            get
            {
                return GetSkillData().Cost;
            }
        }

        /// <summary>陣瞬表示 場が　ターン数</summary>
        public int Turn
        {
            get
            {
                return GetSkillData().Trun;
            }    
        }

        public int JintsuHotokeID
        {
            get
            {
                // Comes from the master row, not from whichever hotoke currently holds the item.
                return GetMasterData().hotoke_id;
            }    
        }
    }
}
