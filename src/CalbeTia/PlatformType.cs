namespace CalbeTia
{
	/// <summary>
	/// プラットフォーム種別
	/// The value is sent as the login type and goes into the login hash key.
	/// </summary>
	public enum PlatformType
	{
		ANDROID_GOOGLE = 1,
		IOS = 2,
		ANDROID_DMM = 3,
		PC_WEBGL_DMM = 4,
	}
}
