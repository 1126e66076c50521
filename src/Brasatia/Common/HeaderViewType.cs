namespace Brasatia.Common
{
	/// <summary>
	/// ヘッダの表示種別
	/// </summary>
	public enum HeaderViewType
	{
		HOME,
		MENUE_ONLY,
		GARDEN,
		NOMAL,
	}

	/// <summary>
	/// ヘッダ背景の種別 (HeaderView.headerBGSprites の添字)
	/// </summary>
	public enum HeaderViewBGType
	{
		NORMAL,
		GARDEN,
	}
}
