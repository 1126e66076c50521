namespace CalbeTia
{
    /// <summary>
    /// BGMファイルID
    /// The number in each name repeats the value; ADV scripts give BGMs by this number.
    /// </summary>
    public enum BgmId
    {
        ID_00001_TITLE = 1,
        ID_00002_HOME = 2,
        ID_00003_QUEST = 3,
        ID_00004_BATTLE = 4,
        ID_00005_BOSS = 5,
        ID_00006_FORMATION = 6,
        ID_00007_GACHA = 7,
        ID_00008_EVENT_USUALLY = 8,
    }
}
