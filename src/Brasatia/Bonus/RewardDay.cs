namespace Brasatia.Bonus
{
    /// <summary>
    /// 初フレンドボーナスの報酬日 (FirstFriendBonusMaster.count と同じ番号)
    /// </summary>
    public enum RewardDay
    {
        DAY_1 = 1,
        DAY_2,
        DAY_3,
        DAY_4,
        DAY_5,
        DAY_6,
        DAY_7,
    }
}
