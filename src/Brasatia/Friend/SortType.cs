namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド一覧の並び順
    /// </summary>
    public enum SortType
    {
        ASCENDING,  // 昇順
        DESCENDING, // 降順
    }
}
