namespace Brasatia.Garden
{
	/// <summary>
	/// 仲間と家具の向き。レイアウトのdirection(0, 1)をそのままキャストする
	/// </summary>
	public enum FacingDirection
	{
		LEFT,
		RIGHT,
	}
}
