namespace CalbeTia
{
	/// <summary>
	/// 課金通貨グループ
	/// Compared with group_id of the payment product master; DMM is 3 there.
	/// </summary>
	public enum CurrencyGroup
	{
		COMMON = 0,
		ANDROID = 1,
		IOS = 2,
		DMM = 3,
	}
}
