namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド確認画面の種類
    /// </summary>
    public enum ConfirmType
    {
        REQUEST,        // 申請
        REJECT,         // 却下
        APPROVAL,       // 承認
        CANCEL,         // 申請中止
        REMOVE,         // フレンド解除
        GARDEN,         // 庭園へ
        ALL_REJECT,     // 全て却下
        ALL_APPROVAL,   // 全て承認
    }
}
