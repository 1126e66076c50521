/*
 * Converts between DateTime values and whole-second counts, as an int or its string form, measured
 * from a fixed epoch of 1970-01-01 09:00 with unspecified kind.
 */
using UnityEngine;
using System;

namespace CalbeTia
{
	public class UnixTimeConverter : MonoBehaviour {
		
		private static DateTime UnixEpoch = new DateTime (1970, 1, 1, 9, 0, 0, DateTimeKind.Unspecified);
		
		public static string DateTimeToUnixTime(DateTime dateTime){
			// The cast truncates toward zero, so 90.7 seconds after the epoch gives "90".
			int timestamp = (int)(dateTime - UnixEpoch).TotalSeconds;
			return timestamp.ToString ();
		}

		public static DateTime UnixTimeToDateTime (int unixTime){
			// Negative values give times before the epoch.
			return UnixEpoch.AddSeconds (unixTime);
		}

	}
}
