namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド一覧の絞り込み（並び替えの基準）
    /// </summary>
    public enum FilterType
    {
        NOTHING,        // 指定なし
        LAST_LOGIN,     // 最終ログイン
        LEVEL,          // レベル
        FRIEND_TERM,    // フレンド登録日
    }
}
