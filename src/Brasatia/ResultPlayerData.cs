/*
 * Builds the player's level and exp record for the result screen from the player part of the
 * finish response. maxExp is looked up from the PlayerLevel table.
 */
using System.Linq;

namespace Brasatia {
    /// <summary>
    /// リザルトのプレイヤーデータ
    /// </summary>
    [System.Serializable]
    public class ResultPlayerData {
        public int level;
        public int up_level;
        public int exp;
        public int maxExp;
        
        /// <summary>
        /// リザルトのプレイヤーデータを作成する
        /// </summary>
        public static ResultPlayerData CreateResultPlayerData (Brasatia.Protocol.DataFormat.QuestData.FinishCommonPlayer playerData) {
            ResultPlayerData pData= new ResultPlayerData();
            pData.level = playerData.level;
            pData.up_level = playerData.up_level;
            pData.exp = playerData.exp;
            // Level 99 is the fixed cap. Level 98 gives level 99's exp, and level 99 gives 100,
            // which is above 99, so it also gives level 99's exp.
            pData.maxExp = pData.level + 1 > 99 ? MasterDataManager.Data.PlayerLevel.First(a => a.level == 99).exp : MasterDataManager.Data.PlayerLevel.First(a => a.level == pData.level + 1).exp;

            return pData;
        }
    }
}
