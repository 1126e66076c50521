namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド一覧の種類（タブの並び順、/friend/list の type と同じ値）
    /// </summary>
    public enum ListType
    {
        FRIEND,     // フレンド
        REQUEST,    // 申請中
        PENDING,    // 承認待ち
        SEARCH,     // 検索
        INVITE,     // 招待
        NONE,       // 一覧外（詳細のみ）
        NOTHING,    // 未指定
    }
}
