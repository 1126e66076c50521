namespace CalbeTia
{
	/// <summary>
	/// ビルド情報
	/// Shown on the title screen of debug builds and logged at start-up.
	/// </summary>
	public static class BuildInfo
	{
		public static readonly string commitHash = "unknown";
		public static readonly string buildTime = "unknown";
	}
}
