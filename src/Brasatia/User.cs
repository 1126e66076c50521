/*
 * Player display helpers: a title sprite from the common atlas, and a Japanese "within" label for
 * the time since last login, measured against the TimeSystemManager clock.
 */
using System;
using CalbeTia;
using Brasatia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{
	public static class User
	{
		public static Sprite GetTitle(int id)
		{
			UnityEngine.U2D.SpriteAtlas atlas = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(AssetbundleID.COMMON, "Common");
			Sprite sprite = atlas.GetSprite("title_" + id.ToString("0000"));

			if (sprite == null)
			{
				Debug.LogWarning("title sprite not found. id=" + id);
			}

			return sprite;
		}

		public static string GetLastLoginTimeText(string lastLoginTime)
		{
			// DateTime.Parse reads the text with the current culture and throws on text it cannot
			// parse.
			return GetLastLoginTimeText(CalbeTia.Object.SingletonMonoBehaviour<TimeSystemManager>.Instance.Now - DateTime.Parse(lastLoginTime));
		}

		public static string GetLastLoginTimeText(DateTime lastLoginTime)
		{
			return GetLastLoginTimeText(CalbeTia.Object.SingletonMonoBehaviour<TimeSystemManager>.Instance.Now - lastLoginTime);
		}

		/// <summary>
		/// Steps of 1, 5, 10, 15, 30 and 60 minutes, then whole hours rounded up to 23, then days
		/// rounded up: 90 minutes gives 2 hours, 30 hours gives 2 days.
		/// </summary>
		public static string GetLastLoginTimeText(TimeSpan span)
		{
			if (span.TotalMinutes <= 1)
			    return "1分以内";
			else if (span.TotalMinutes <= 5)
			    return "5分以内";
			else if (span.TotalMinutes <= 10)
			    return "10分以内";
			else if (span.TotalMinutes <= 15)
			    return "15分以内";
			else if (span.TotalMinutes <= 30)
			    return "30分以内";
			else if (span.TotalMinutes <= 60)
			    return "1時間以内";
			else if(span.TotalMinutes / 60 <= 23)
			    return Math.Ceiling(span.TotalMinutes / 60) + "時間以内";

			return Math.Ceiling(span.TotalDays) + "日以内";
		}
	}
}
