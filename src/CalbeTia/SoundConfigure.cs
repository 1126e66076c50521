using System;
using System.Collections.Generic;
using CalbeTia.Sound;
using UnityEngine;

namespace CalbeTia
{
	/// <summary>
	/// サウンド定義の設定
	/// Turns the game's ids (SeId, BgmId, VoiceId per character) into SoundIDs and the
	/// SoundDefines that SoundManager and LipSyncManager play: id = category base + number, and a
	/// character voice is CHARACTER_VOICE_COMMON + hotokeId * 10000 + voiceId.
	/// </summary>
	public static class SoundConfigure
	{
		const int VOICE_ID_RANGE = 10000;

		/// <summary>
		/// Every define made so far, and the tables InitializeDefine filled; a define made later
		/// (a character voice, an ADV BGM) is added to each of those tables as well.
		/// </summary>
		static readonly Dictionary<int, SoundDefine> defines = new Dictionary<int, SoundDefine>();
		static readonly List<WeakReference<Dictionary<int, SoundDefine>>> tables = new List<WeakReference<Dictionary<int, SoundDefine>>>();

		/// <summary>
		/// 定義を登録する
		/// </summary>
		public static void InitializeDefine(Dictionary<int, SoundDefine> soundDefine)
		{
			foreach (SeId id in Enum.GetValues(typeof(SeId)))
			{
				GetCommonSeId(id);
			}
			foreach (BgmId id in Enum.GetValues(typeof(BgmId)))
			{
				GetCommonBgmId(id);
			}
			// 仮実装のSoundIDは同じ音源を指す
			if (!defines.ContainsKey((int)SoundID.BGM_TITLE))
			{
				AddDefine(new SoundDefine(SoundType.BGM, SoundID.BGM_TITLE, BgmBundleName(BgmId.ID_00001_TITLE), BgmAssetName(BgmId.ID_00001_TITLE)));
				AddDefine(new SoundDefine(SoundType.SE, SoundID.SE_BATTLE_SELECT, AssetbundleID.COMMON_SOUND_SE, SeAssetName(SeId.ID_00003_SELECT)));
				AddDefine(new SoundDefine(SoundType.SE, SoundID.SE_BATTLE_USE_SKILL, AssetbundleID.COMMON_SOUND_SE, SeAssetName(SeId.ID_00018_JYUTSU)));
			}

			foreach (var define in defines)
			{
				soundDefine[define.Key] = define.Value;
			}
			tables.Add(new WeakReference<Dictionary<int, SoundDefine>>(soundDefine));
		}

		public static SoundID GetCommonSeId(SeId seId)
		{
			var id = (SoundID)((int)SoundCategoryID.SE + (int)seId);
			if (!defines.ContainsKey((int)id))
			{
				AddDefine(new SoundDefine(SoundType.SE, id, AssetbundleID.COMMON_SOUND_SE, SeAssetName(seId)));
			}
			return id;
		}

		public static SoundID GetCommonBgmId(BgmId bgmId)
		{
			var id = (SoundID)((int)SoundCategoryID.BGM + (int)bgmId);
			if (!defines.ContainsKey((int)id))
			{
				AddDefine(new SoundDefine(SoundType.BGM, id, BgmBundleName(bgmId), BgmAssetName(bgmId)));
			}
			return id;
		}

		public static SoundID GetCommonVoiceId(int hotokeId, VoiceId voiceId)
		{
			var id = (SoundID)((int)SoundCategoryID.CHARACTER_VOICE_COMMON + hotokeId * VOICE_ID_RANGE + (int)voiceId);
			if (!defines.ContainsKey((int)id))
			{
				AddDefine(new SoundDefine(SoundType.VOICE, id, GetCommonVoiceBundleName(hotokeId), GetCommonVoiceName(hotokeId, voiceId)));
			}
			return id;
		}

		/// <summary>
		/// キャラクターボイスのアセットバンドル名
		/// </summary>
		public static string GetCommonVoiceBundleName(int hotokeId)
		{
			return AssetbundleID.CHARACTER_SOUNDS(hotokeId);
		}

		/// <summary>
		/// キャラクターボイスのアセット名: "character_voice" as the ADV scripts write it, e.g.
		/// "00035_00301".
		/// </summary>
		public static string GetCommonVoiceName(int hotokeId, VoiceId voiceId)
		{
			return string.Format("{0:D5}_{1:D5}", hotokeId, (int)voiceId);
		}

		/// <summary>
		/// SE再生
		/// </summary>
		public static bool Play(SeId seId, AudioClip fallbackClip = null)
		{
			return SoundManager.Play(GetCommonSeId(seId), fallbackClip: fallbackClip);
		}

		public static void playConfirmSe()
		{
			Play(SeId.ID_00001_CONFIRM);
		}

		public static void playCancelSe()
		{
			Play(SeId.ID_00002_CANCEL);
		}

		static void AddDefine(SoundDefine define)
		{
			defines[(int)define.id] = define;
			foreach (var reference in tables)
			{
				Dictionary<int, SoundDefine> table;
				if (reference.TryGetTarget(out table))
				{
					table[(int)define.id] = define;
				}
			}
			tables.RemoveAll(a => !a.TryGetTarget(out _));
		}

		static string SeAssetName(SeId seId)
		{
			return string.Format("se_{0:D5}", (int)seId);
		}

		static string BgmAssetName(BgmId bgmId)
		{
			return string.Format("bgm_{0:D5}", (int)bgmId);
		}

		/// <summary>
		/// The BGM bundles split by where a tune plays; any other number (an ADV tune) is in
		/// the event bundle.
		/// </summary>
		static string BgmBundleName(BgmId bgmId)
		{
			switch (bgmId)
			{
				case BgmId.ID_00001_TITLE:
					return AssetbundleID.BGM_TITLE;
				case BgmId.ID_00002_HOME:
					return AssetbundleID.BGM_HOME;
				case BgmId.ID_00003_QUEST:
					return AssetbundleID.BGM_QUEST;
				case BgmId.ID_00004_BATTLE:
				case BgmId.ID_00005_BOSS:
					return AssetbundleID.BGM_BATTLE;
				case BgmId.ID_00006_FORMATION:
					return AssetbundleID.BGM_COMMON;
				case BgmId.ID_00007_GACHA:
					return AssetbundleID.BGM_GACHA;
				case BgmId.ID_00008_EVENT_USUALLY:
					return AssetbundleID.BGM_GARDEN;
				default:
					return AssetbundleID.BGM_EVENT;
			}
		}
	}
}
