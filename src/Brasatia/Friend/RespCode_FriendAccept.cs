namespace Brasatia.Friend
{
    /// <summary>
    /// /friend/accept の結果ごとの error_code
    /// </summary>
    public enum RespCode_FriendAccept
    {
        SUCCESS,        // 成功
        RECODE_NOTHING, // 申請が存在しない
        FRIEND_MAX,     // 自分のフレンドが上限
        TARGET_MAX,     // 相手のフレンドが上限
    }
}
