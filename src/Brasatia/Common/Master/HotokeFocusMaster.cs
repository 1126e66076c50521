using System;
using System.Linq;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケ名人戦マスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class HotokeFocusMaster
    {
        /// <summary>
        /// 順序ID
        /// 0以上の整数 (マスタ内で一意)
        /// </summary>
        public int serial_id;
        /// <summary>
        /// ホトケマスタ参照用(ホトケID)
        /// 0以上の整数 (ホトケマスタ参照用(ホトケマスタにないものはエラーレスポンス返却))
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// 開始時間
        /// string形式
        /// </summary>
        public string start_at;
        /// <summary>
        /// 終了時間
        /// string形式
        /// </summary>
        public string end_at;

        /// <summary>
        /// 現在選択中のホトケID
        /// </summary>
        /// <value></value>
        public static int GetCurrentHotokeID
        {
            get
            {
                var now = CalbeTia.TimeSystemManager.Instance.Now;
                // Returns the first row whose window contains the current time; both ends are
                // inclusive. Rows are parsed on every call, so a malformed start_at or end_at
                // throws here. With no matching row the result is 0.
                var focusHotoke = MasterDataManager.Data.HotokeFocus.FirstOrDefault((i) => DateTime.Parse(i.start_at) <= now && DateTime.Parse(i.end_at) >= now);
                return (focusHotoke == null) ? 0 : focusHotoke.hotoke_id;
            }
        }
    }
}
