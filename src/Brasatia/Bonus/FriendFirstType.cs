namespace Brasatia.Bonus
{
    /// <summary>
    /// 初フレンドボーナスの対象タイプ (FirstFriendBonusMaster.target_type)
    /// </summary>
    public enum FriendFirstType
    {
        DAY = 1,
    }
}
