namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド結果画面の種類（背景の切り替え）
    /// </summary>
    public enum ResultType
    {
        UNREQUESTED,    // 申請できなかった
        UNAPPROVED,     // 承認できなかった
        ID_CONFIRM,     // ID確認
    }
}
