/*
 * Fetches a time from a JSON endpoint into utcTime and copies the device clock into localTime.
 * GETUTCTime is a coroutine, and a network error or a non-200 reply leaves utcTime as it was.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace CalbeTia.Net
{
	public class NTPTime
	{
		public string id;
		/// <summary>
		/// Read as seconds since the 1970 epoch.
		/// </summary>
		public double st;
		public int next;
	}
	public class NTP : MonoBehaviour
	{
		//NTやサーバーからの実時間格納オブジェクト
		public static DateTime utcTime = new DateTime(1970, 1, 1, 0, 0, 0);
		public static DateTime localTime = new DateTime(1970, 1, 1, 0, 0, 0);
        public static string ntpUrl = "http://ntp-a1.nict.go.jp/cgi-bin/json";

		public static IEnumerator GETUTCTime()
		{
			UnityWebRequest request = UnityWebRequest.Get(ntpUrl);
			yield return request.SendWebRequest();
			if (request.isNetworkError)
			{
				Debug.unityLogger.Log(request.error);
				yield break;//errorの場合はこれ以上なにもしない
			}
			else if (request.responseCode == 200L)
			{
				utcTime = new DateTime(1970, 1, 1, 0, 0, 0);
				var json = request.downloadHandler.text;
				var localtime = DateTime.Now;
				var diffTime = DateTime.Now - DateTime.UtcNow;
				var result = JsonUtility.FromJson<NTPTime>(json);//JSONがUTCで返されるのでdesirializeするだけでUTC時刻が格納される
				// For example, st 1000.5 becomes 1,000,500 ms past the epoch before the offset is
				// added.
				var tempTime = utcTime.AddMilliseconds(result.st * 1000);
				tempTime = tempTime + diffTime;//ローカルタイムゾーンとの差分を足して端末のタイムゾーン合わせた時間にする
				utcTime = tempTime;
				yield break;
			}
		}

		/// <summary>
		/// Only copies DateTime.Now; nothing is fetched.
		/// </summary>
		public static void GETLocalTime()
		{
			//ローカル端末のタイムゾーン(localTimeZone)は国内端末で運用するならば使わない(同じため)
			localTime = DateTime.Now;
		}
	}
}
