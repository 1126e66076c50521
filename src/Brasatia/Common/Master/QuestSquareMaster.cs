using MessagePack;
using System;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クエストスクエアマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class QuestSquareMaster
    {
        /// <summary>
        /// エリアID
        /// 0以上の整数 (area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int area_id;
        /// <summary>
        /// イベントID
        /// 0以上の整数 (area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int event_id;
        /// <summary>
        /// ホトケID
        /// 0以上の整数(area_id, event_id,クエストコードのいずれかが0以上かつ、他の表示をカスタマイズしたい場合に利用。【除外】など別表示を行いたい時に利用)
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// クエストID
        /// 0以上の整数、マスタ内で一意
        /// </summary>
        public int quest_id;
        /// <summary>
        /// マスID
        /// 0以上の整数
        /// </summary>
        public int square_id;
        /// <summary>
        ///カテゴリ
        /// 0以上の整数
        /// </summary>
        public int category;

        /// <summary>
        /// area_id, event_id, hotoke_idのうち0でない最初の値
        /// </summary>
        [IgnoreMember]
        public int common_id
        {
            get
            {
                // Uses the same priority as QuestRouteMaster.commonId: area_id, then event_id,
                // then hotoke_id. If none is set, an exception is thrown.
                if (area_id != 0)
                {
                    return area_id;
                }
                if (event_id != 0)
                {
                    return event_id;
                }
                if (hotoke_id != 0)
                {
                    return hotoke_id;
                }
                throw new Exception("No common id.");
            }
        }
    }
}
