namespace Brasatia.Friend
{
    /// <summary>
    /// /friend/request の結果ごとの error_code
    /// </summary>
    public enum RespCode_FriendReq
    {
        SUCCESS,        // 成功
        FRIEND_MAX,     // 自分のフレンドが上限
        REQUEST_MAX,    // 申請数が上限
        PENDING_MAX,    // 相手の承認待ちが上限
        NO_EFFECT,      // 既に申請済み・フレンド済み
        PARTIAL,        // 一部失敗
        PARAM,          // パラメータ不正
        SELF_DB_ERR,    // 自分側のDBエラー
        SYSTEM,         // システムエラー
        TARGET_DB_ERR,  // 相手側のDBエラー
        USER_ID_ERR,    // ユーザIDが不正
    }
}
