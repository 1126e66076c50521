/*
 * Builds the per-slot character record for the result screen from a finish response party slot.
 * The normal factory copies exp from the slot and looks up maxExp as the next level's exp from
 * HotokeLevel, capped at the rarity's max level. The hotoke quest factory fills exp from the table
 * and takes maxExp from the slot. Neither factory sets is_partyLeader or is_mvh, so both stay
 * false.
 */
using System.Linq;

namespace Brasatia {
    /// <summary>
    /// リザルトのキャラデータ
    /// </summary>
    [System.Serializable]
    public class ResultCharData {
        public int slot_no;
        public int hotoke_id;
        public int level;
        public int up_level;
        public int rarity;
        public int rarityMaxLevel;
        public int maxExp;
        public int exp;
        public int pollution_max;
        public int pollution;
        public bool is_partyLeader;
        public bool is_mvh;
        public int event_id;
        
        /// <summary>
        /// リザルトのキャラデータを作成する
        /// </summary>
        public static ResultCharData CreateResultCharData (Brasatia.Protocol.DataFormat.QuestData.FinishCommonPartySlot slotData, int eventId) {
            ResultCharData charData = new ResultCharData();
            charData.slot_no = slotData.slot_id;
            charData.hotoke_id = slotData.hotoke_id;
            charData.level = slotData.level;
            charData.up_level = slotData.up_level;
            charData.exp = slotData.exp;
            charData.rarity = GameData.Instance.hotoke.Find(a => a.hotoke_id == slotData.hotoke_id).rarity;
            charData.rarityMaxLevel = Hotoke.GetRarityMaxLevel(GameData.Instance.hotoke.Find(a => a.hotoke_id == slotData.hotoke_id).rarity);
            // With rarityMaxLevel 50, level 49 gives level 50's exp. Level 50 gives 51, which is
            // above 50, so it also gives level 50's exp.
            charData.maxExp = charData.level + 1 > charData.rarityMaxLevel ? MasterDataManager.Data.HotokeLevel.First(a => a.level == charData.rarityMaxLevel).exp : MasterDataManager.Data.HotokeLevel.First(a => a.level == charData.level + 1).exp;
            charData.pollution_max = slotData.pollution_max;
            charData.pollution = slotData.pollution;
            charData.event_id = eventId;

            return charData;
        }
        
        /// <summary>
        /// リザルトのキャラデータを作成する
        /// </summary>
        public static ResultCharData CreateHotokeQuestResultCharData (Brasatia.Protocol.DataFormat.QuestData.FinishCommonPartySlot slotData) {
            ResultCharData charData = new ResultCharData();
            charData.slot_no = slotData.slot_id;
            charData.hotoke_id = slotData.hotoke_id;
            charData.level = slotData.level;
            charData.up_level = slotData.up_level;
            // Rarity here comes from the master data Hotoke table, not from GameData as in the
            // other factory.
            charData.rarity = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == slotData.hotoke_id).rarity;
            charData.rarityMaxLevel = Hotoke.GetRarityMaxLevel(charData.rarity);
            // For example, at level 10 with a level 11 row of 500, exp becomes 499.
            charData.exp = MasterDataManager.Data.HotokeLevel.Find(each => each.level == slotData.level + 1).exp - 1;   // -- ホトケクエストのバトル中にレベルアップしない場合最終レベルの一個前の経験値を入れる
            // maxExp receives the slot's exp value, while exp comes from the table on the line
            // above.
            charData.maxExp = slotData.exp;

            // event_id is not set in this factory and stays 0.
            charData.pollution_max = slotData.pollution_max;
            charData.pollution = slotData.pollution;
            return charData;
        }
    }
}
