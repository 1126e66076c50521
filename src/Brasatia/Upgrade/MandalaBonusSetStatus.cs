namespace Brasatia.Upgrade
{
	/// <summary>
	/// 曼荼羅ボーナスの受け取り状態 (MandalaStatus.is_got_bonus)
	/// </summary>
	public enum MandalaBonusSetStatus
	{
		BONUS_OFF = 0,
		BONUS_ON = 1,
	}
}
