namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド結果画面に表示する文言の種類
    /// </summary>
    public enum MessageType
    {
        SELF_FRIEND_MAX,        // 自分のフレンドが上限
        SELF_REQUEST_MAX,       // 自分の申請が上限
        TARGET_FRIEND_MAX,      // 相手のフレンドが上限
        TARGET_ERROR_REASON,    // 相手側の理由で申請できない
        ID_CONFIRM_SELF_ID,     // 自分のIDを検索した
        ID_CONFIRM_REASON,      // IDが見つからない
        IC_COPY,                // IDをコピーした
        TWEET_COMPLETE,         // ツイート完了
    }
}
