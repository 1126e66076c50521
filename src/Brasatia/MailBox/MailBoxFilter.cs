/*
 * Mailbox filter settings: two flags cover mail with and without a time limit, and one flag covers
 * each reward kind. Every flag starts true, so a new filter shows all mail.
 */
namespace Brasatia.MailBox
{
    /// <summary>
    /// 受取箱の絞込み情報 (true = 表示する)
    /// </summary>
    public class MailBoxFilter
    {
        /// <summary>期限あり</summary>
        public bool checkLimit = true;
        /// <summary>期限なし</summary>
        public bool nonCheckLimit = true;
        public bool checkDiamond = true;
        public bool checkHotoke = true;
        public bool checkJintsuu = true;
        public bool checkSeat = true;
        public bool checkItem = true;
        public bool checkCurrency = true;
        public bool checkFurnitureC = true;
        public bool checkFriendP = true;
        public bool checkFurniture = true;
        public bool checkScenery = true;
        public bool checkTitle = true;
        public bool checkScene = true;
    }
}
