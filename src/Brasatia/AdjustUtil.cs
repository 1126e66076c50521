/*
 * Wraps the Adjust SDK so that it is started and receives events only on IOS and ANDROID_GOOGLE
 * builds; on every other platform both Initialize and TrackEvent return without calling it.
 * Initialize starts the SDK with AppToken, and debug builds report to the Sandbox environment
 * rather than Production.
 */
using UnityEngine;
using CalbeTia;

namespace Brasatia
{
	/// <summary>
	/// Adjustユーティリティ
	/// </summary>
	public static class AdjustUtil
	{
		public const string EventTokenNewPlayer = "YOUR_ADJUST_EVENT_TOKEN";

		private static readonly string AppToken = "YOUR_ADJUST_APP_TOKEN";

		/// <summary>
		/// Decided per call from Consts.CurrentPlatformType, so both public methods apply the same
		/// platform rule.
		/// </summary>
		private static bool IsEnabled
		{
			get
			{
				switch (Consts.CurrentPlatformType)
				{
					case PlatformType.IOS:
					case PlatformType.ANDROID_GOOGLE:
						return true;
					default:
						return false;
				}
			}
		}

		private static com.adjust.sdk.AdjustEnvironment CurrrentAdjustEnvironment
		{
			get
			{
				return UnityEngine.Debug.isDebugBuild
				? com.adjust.sdk.AdjustEnvironment.Sandbox
				: com.adjust.sdk.AdjustEnvironment.Production;
			}
		}

		/// <summary>
		/// Adjustの初期化
		/// </summary>
		public static void Initialize()
		{
			if (!AdjustUtil.IsEnabled)
			{
				return;
			}
			com.adjust.sdk.Adjust.start(new com.adjust.sdk.AdjustConfig(AppToken, AdjustUtil.CurrrentAdjustEnvironment));
		}

		/// <summary>
		/// イベント送信
		/// </summary>
		public static void TrackEvent(string token)
		{
			if (!AdjustUtil.IsEnabled)
			{
				return;
			}
			com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent(token));
		}
	}
}
