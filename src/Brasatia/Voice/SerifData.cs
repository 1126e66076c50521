/*
 * Builds, for one hotoke, three dictionaries keyed by category whose lists run in parallel: entry
 * i of Voice, Serif and Face all come from the same SerifMaster row, in master order. Lookups by
 * voice id and by reaction query the master data directly on each call instead of these
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using Brasatia.Common.Master;

namespace Brasatia
{
	/// <summary>
	/// 一人のホトケのセリフマスタをカテゴリごとにまとめたもの (ボイス・セリフ・表情は同じ並び)
	/// </summary>
	public class SerifData
	{
		/// <summary>この日数以上ログインがなかったら久しぶりのログイン</summary>
		private const int CAMEBACK_LOGIN_DAYS = 7;

		private int hotokeId;

		public Dictionary<int, List<VoiceId>> Voice = new Dictionary<int, List<VoiceId>>();
		public Dictionary<int, List<string>> Serif = new Dictionary<int, List<string>>();
		public Dictionary<int, List<int>> Face = new Dictionary<int, List<int>>();

		public SerifData(int hotoke_id)
		{
			hotokeId = hotoke_id;

			// Every known category has a list, empty when the character has no line in it.
			foreach (int category in Enum.GetValues(typeof(VoiceCategoryId)))
			{
				// VoiceCategoryId has two members with value 8, so the enum yields 8 twice;
				// AddCategory's key check skips the repeat.
				AddCategory(category);
			}

			foreach (SerifMaster master in MasterDataManager.Data.Serif.Where(a => a.hotoke_id == hotoke_id))
			{
				// Categories that the enum does not list get their lists here as well.
				AddCategory(master.category);
				Voice[master.category].Add((VoiceId)master.voice_id);
				Serif[master.category].Add(master.serif);
				Face[master.category].Add(master.face_id);
			}
		}

		private void AddCategory(int category)
		{
			// Only Voice is checked, since the three dictionaries are always filled together.
			if (Voice.ContainsKey(category)) return;
			Voice.Add(category, new List<VoiceId>());
			Serif.Add(category, new List<string>());
			Face.Add(category, new List<int>());
		}

		public int GetCategoryCount(VoiceCategoryId category)
		{
			return Voice[(int)category].Count;
		}

		/// <summary>
		/// このホトケのボイスIDのセリフ (無ければnull)
		/// </summary>
		public SerifMaster GetVoiceIdSerifMaster(VoiceId voiceId)
		{
			return MasterDataManager.Data.Serif.Find(a => a.hotoke_id == hotokeId && a.voice_id == (int)voiceId);
		}

		/// <summary>
		/// mainIDのボイスserifIDに対するsubIDの相槌 (無ければnull)
		/// </summary>
		public SerifReactionMaster GetReactionSerif(int mainID, int serifID, int subID)
		{
			// Matches on mainID rather than this instance's hotokeId.
			return MasterDataManager.Data.SerifReaction.Find(a => a.hotoke_id == mainID && a.voice_id == serifID && a.reaction_hotoke_id == subID);
		}

		/// <summary>
		/// 最終ログインから一定日数たっているか
		/// </summary>
		public static bool IsCamebackLogin(string lastLoginAt)
		{
			if (string.IsNullOrEmpty(lastLoginAt)) return false;
			// Example: exactly 7 days since the last login gives true, 6.9 days gives false.
			return (TimeSystemManager.Instance.Now - DateTime.Parse(lastLoginAt)).TotalDays >= CAMEBACK_LOGIN_DAYS;
		}
	}
}
