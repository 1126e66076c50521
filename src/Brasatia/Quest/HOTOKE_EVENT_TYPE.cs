namespace Brasatia.Quest
{
    /// <summary>
    /// 開催中イベントのタイプ（EventMaster.GetCurrentEventType の値）
    /// </summary>
    public static class HOTOKE_EVENT_TYPE
    {
        /// <summary>開催中のイベントなし</summary>
        public const int NO_EVENT = 0;
        /// <summary>穢れ（ポイント型）イベント</summary>
        public const int HOTOKE_EVENT_TYPE_POLLUTION = 2;
    }
}
