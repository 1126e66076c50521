/*
 * Loads a character's voice lines and picks what they say on the home screen. SetIds must run
 * first: from that character's SerifData it builds maps from voice id to face id and to line text,
 * for the tap categories and the mandara defence category. SetTapVoice then builds a random pool
 * from the current pollution percentage, and GetData draws from that pool or from one category,
 * filling face, voice and sound ids.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common.Master;


namespace Brasatia.Voice
{
	public class HomeSerifConfigure
	{
		private List<VoiceId> voiceIdList;

		Dictionary<VoiceId, int> settingFaceId = new Dictionary<VoiceId, int>();
		Dictionary<VoiceId, string> settingTextData = new Dictionary<VoiceId, string>();
		public Dictionary<VoiceId, int> keyCheckFaceId{get{return settingFaceId;}}
		public Dictionary<VoiceId, string> keyCheckTextData{get{return settingTextData;}}

		private SerifData serifData;
		private HotokeData hotokeData;

		public void SetIds(int hotoke_id)
		{
			// An id of 0 returns early, keeping whatever maps and SerifData were loaded before.
			if(hotoke_id == 0) return;

			serifData = new SerifData(hotoke_id);

			settingFaceId = new Dictionary<VoiceId, int>();
			settingTextData = new Dictionary<VoiceId, string>();
			
			// Covers every category id from ID_004_TAP_SIMPLE through ID_008_TAP_TIRED_plus by
			// numeric value; Add throws if one voice id appears twice.
			for(int i = (int)VoiceCategoryId.ID_004_TAP_SIMPLE;i <= (int)VoiceCategoryId.ID_008_TAP_TIRED_plus;i++)
			{
				SetFaceID((VoiceCategoryId)i);
				SetTextData((VoiceCategoryId)i);
			}

			SetFaceID(VoiceCategoryId.ID_078_MANDARA_DEFENCE);
			SetTextData(VoiceCategoryId.ID_078_MANDARA_DEFENCE);
		}

		private void SetFaceID(VoiceCategoryId category)
		{
			for(int i = 0;i < serifData.GetCategoryCount(category);i++)
			{
				settingFaceId.Add(serifData.Voice[(int)category][i],serifData.Face[(int)category][i]);
			}
		}

		private void SetTextData(VoiceCategoryId category)
		{
			for(int i = 0;i < serifData.Serif[(int)category].Count;i++)
			{
				settingTextData.Add(serifData.Voice[(int)category][i],serifData.Serif[(int)category][i]);
			}
		}

		public void SetTapVoice(int hotokeId)
		{
			var hotokeData = HotokeData.GetUserHotoke(hotokeId);
			// A result of 20 is at most 30 but above 10, so the pool holds the simple and minus
			// lines but not the tired ones.
			var totalValue = PollutionPercent(hotokeData);

			voiceIdList = new List<VoiceId>();
			
			//100%～30%台まで
			voiceIdList.AddRange(serifData.Voice[(int)VoiceCategoryId.ID_004_TAP_SIMPLE]);

			//30%台
			if(totalValue <= 30){ voiceIdList = voiceIdList.Concat(serifData.Voice[(int)VoiceCategoryId.ID_005_TAP_SIMPLE_minus]).ToList();}
			
			//10%台以下
			if(totalValue <= 10){ voiceIdList = voiceIdList.Concat(serifData.Voice[(int)VoiceCategoryId.ID_006_TAP_TIRED]).ToList();}
		}


		/// <summary>
		/// Floors current pollution divided by pollution_max to a whole percent; for example, 20 of
		/// 100 gives 20.
		/// </summary>
		int PollutionPercent(UserHotoke data)
		{
    		HotokeData hotokeData = new HotokeData(data);
			return Mathf.FloorToInt((float)hotokeData.CurrentPollution/data.pollution_max * 100);
		}
		
		public bool IsMaxPollution(int hotoke_id)
		{
			var hotokeData = HotokeData.GetUserHotoke(hotoke_id);
			// Only an exact floored 100 counts; a percentage above 100 returns false.
			return PollutionPercent(hotokeData) == 100;
		}

		public HomeTalkData GetData(int hotokeId)
		{
			HomeTalkData data = new HomeTalkData();
			// Random.Range with int bounds excludes the maximum, so every pool entry can be
			// chosen; SetTapVoice must have filled the pool first.
			int CountVoice = voiceIdList.Count;
			int index = UnityEngine.Random.Range(0, CountVoice);

			data.hotokeId = hotokeId;
			data.faceId =  keyCheckFaceId[voiceIdList[index]];
			data.voiceId = voiceIdList[index];
			data.soundID = SoundConfigure.GetCommonVoiceId(data.hotokeId, data.voiceId);

			return data;
		}

		public HomeTalkData GetData(int hotokeId, VoiceCategoryId category)
		{
			HomeTalkData data = new HomeTalkData();
			// Only categories loaded by SetIds have face ids, so any other category makes the face
			// lookup throw.
			int CountVoice = serifData.Voice[(int)category].Count;
			int index = UnityEngine.Random.Range(0, CountVoice);

			data.hotokeId = hotokeId;
			data.faceId =  keyCheckFaceId[serifData.Voice[(int)category][index]];
			data.voiceId = serifData.Voice[(int)category][index];
			data.soundID = SoundConfigure.GetCommonVoiceId(data.hotokeId, data.voiceId);

			return data;
		}

		public HomeTalkData GetReactionSerif(int mainID, int serifID, int subID)
		{
			HomeTalkData data = new HomeTalkData();

			SerifReactionMaster serif = serifData.GetReactionSerif(mainID, serifID, subID);
			// When no reaction row matches, a HomeTalkData with default fields is returned.
			if(serif != null)
			{
				data.hotokeId = subID;
				data.faceId = (int)serif.face_id;
				data.voiceId = (VoiceId)serif.voice_id;
				data.soundID = SoundConfigure.GetCommonVoiceId(subID, data.voiceId);
				data.Serif = serif.serif;
			}

			return data;
		}
	}
}
