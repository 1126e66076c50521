using System;
using System.Linq;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// イベントマスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EventMaster
    {
        /// <summary>
        /// イベントID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int event_id { get; set; }
        /// <summary>
        /// イベントのタイプ
        /// 1以上の整数（1:クリア報酬型、2:ポイント型）
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// イベント名
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 開始時間
        /// string形式
        /// </summary>
        public string start_at { get; set; }
        /// <summary>
        /// 終了時間
        /// string形式
        /// </summary>
        public string end_at { get; set; }
        /// <summary>
        /// イベントクエスト数
        /// 1以上の整数
        /// </summary>
        public int quest_num { get; set; }
        /// <summary>
        /// 最大グレード
        /// 1以上の整数
        /// </summary>
        public int grade_max { get; set; }

        /// <summary>
        /// 開催中のイベント
        /// 開始時間から終了時間まで（両端を含む）の最初の行、なければnull
        /// </summary>
        private static EventMaster Current
        {
            get
            {
                var now = CalbeTia.TimeSystemManager.Instance.Now;
                return MasterDataManager.Data.Event.FirstOrDefault((i) => DateTime.Parse(i.start_at) <= now && DateTime.Parse(i.end_at) >= now);
            }
        }

        /// <summary>
        /// 開催中のイベントID（開催中のイベントがなければ0）
        /// </summary>
        public static int GetCurrentEventId
        {
            get
            {
                var current = Current;
                return (current == null) ? 0 : current.event_id;
            }
        }

        /// <summary>
        /// 開催中のイベントのタイプ（開催中のイベントがなければ0）
        /// </summary>
        public static int GetCurrentEventType
        {
            get
            {
                var current = Current;
                return (current == null) ? 0 : current.type;
            }
        }
    }
}
