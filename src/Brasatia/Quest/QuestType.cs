namespace Brasatia.Quest
{
    /// <summary>
    /// クエストの種類。Main, Daily, Chara は種類選択タブの並び順（タブのindexと同じ値）、Event はタブの外（イベントバナー）
    /// </summary>
    public enum QuestType
    {
        Main,
        Daily,
        Chara,
        Event,
    }
}
