namespace CalbeTia
{
	/// <summary>
	/// 言語ID
	/// Localization.AddLanguage takes the id as an int index that starts at 1.
	/// </summary>
	public static class LanguageId
	{
		public const int JPN = 1;
	}
}
