namespace Brasatia.Partner
{
    /// <summary>
    /// パートナー画面の表示モード　NONEは設定画面
    /// </summary>
    public enum CURRENT_MODE
    {
        NONE,
        HOTOKE,
        SUB_HOTOKE,
        JINTSU,
    }
}
