namespace Brasatia
{
    /// <summary>
    /// ミッションのカテゴリ（MissionMaster.category の値）
    /// </summary>
    public enum MissionCategory
    {
        NORMAL = 1,     // メイン
        DAILY = 2,      // デイリー
        TITLE = 3,      // 称号（イベント）
        BEGINNER = 4,   // 初心者
    }
}
