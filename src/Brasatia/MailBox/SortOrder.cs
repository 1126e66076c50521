namespace Brasatia.MailBox
{
    /// <summary>
    /// 並び順
    /// </summary>
    public enum SortOrder
    {
        Descending,
    }
}
