using System;

namespace CalbeTia {
	public class Date {
		private static readonly	DateTime	UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
		
		/// <summary>
		/// DateTimeをUNIX時間に変換
		/// </summary>
		/// <returns>The unix time.</returns>
		/// <param name="targetTime">Target time.</param>
		public static long ToUnixTime(DateTime targetTime) {
			// Local or unspecified times are normalised to UTC before subtracting, so the result
			// does not depend on the device time zone.
			var ut = targetTime.ToUniversalTime();
			// Fractions of a second are truncated, e.g. 1.9 seconds past the epoch gives 1.
			return (long)(ut - UNIX_EPOCH).TotalSeconds;
		}
		
		/// <summary>
		/// UNIX時間からDateTimeを生成
		/// </summary>
		/// <returns>The unix time.</returns>
		public static DateTime FromUnixTime(long unixTime) {
			// The result is always a UTC DateTime.
			return UNIX_EPOCH.AddSeconds(unixTime);
		}
	}
}
