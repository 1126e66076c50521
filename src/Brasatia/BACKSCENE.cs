namespace Brasatia
{
    /// <summary>
    /// イベントクエスト終了後の戻り先
    /// </summary>
    public enum BACKSCENE
    {
        EVENTTOP,
        EVENTDETAIL,
    }
}
