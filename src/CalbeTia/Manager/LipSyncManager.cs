/*
 * Plays voice clips by id through a LipSyncPlayer, and separately animates a Live2D mouth from a
 * list of opening values. Initialize must run first: it loads the sound definitions, finds the
 * VOICE mixer group and creates the player that the playback methods use. PlayLipSyncWebGL
 * installs the value list and starts a coroutine. Update advances a fractional cursor by 0.5 each
 * frame, and the coroutine applies the value at its integer part, so each value is held for about
 * two frames.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using Live2D.Cubism.Framework.MouthMovement;

namespace CalbeTia.Manager
{
	public class LipSyncManager : MonoBehaviour
	{
		public AudioSource source;
		private CubismMouthController cubismMouthController;
		private Dictionary<int, Sound.SoundDefine> soundDefine = new Dictionary<int, Sound.SoundDefine>();
		private UnityEngine.Audio.AudioMixer mixer;
		private UnityEngine.Audio.AudioMixerGroup mixerGroup;
		private Sound.SoundSetting setting;
		private Sound.ISoundPlayer player;
		private LipSyncPlayer lipSyncPlayer;
		private float voicePlayLength;

		private List<float> lipSyncDataList;
		private Coroutine coroutine;
		private float num;
		private int sizeCount;
		
		public void Initialize()
		{
			SoundConfigure.InitializeDefine(this.soundDefine);

			mixer = Resources.Load <UnityEngine.Audio.AudioMixer>("DefaultAudioMixer");
			// Takes the mixer group whose upper-cased name contains VOICE; SingleOrDefault gives
			// null when none matches and throws when several do.
			mixerGroup = mixer.FindMatchingGroups(string.Empty).Where(a => a.name.ToUpper().Contains(Sound.SoundType.VOICE.ToString())).SingleOrDefault();
			setting = new Sound.SoundSetting(Sound.SoundType.VOICE, mixerGroup);
			lipSyncPlayer = new LipSyncPlayer(this.gameObject , setting);
			player = lipSyncPlayer;
			
			source = GetComponent<AudioSource>();
			cubismMouthController = gameObject.GetComponent<CubismMouthController>();
		}

		void Update()
		{
			MouthOpen();
		}

		public bool Play(SoundID id, float fadeTime = 0, float volume = 1f)
		{
			Debug.LogFormat("Play:id={0}", id);
			
			try {
				// An id missing from soundDefine throws here and is caught below, so Play returns
				// false and voicePlayLength keeps its previous value.
				var setting = this.soundDefine[(int)id];
				player.Play(setting, fadeTime: fadeTime, volume: volume);
				voicePlayLength = lipSyncPlayer.data.clip.length;
			} catch (Exception ex) {
				Debug.LogErrorFormat("sound play failed. id={0}, msg={1}", id, ex);
				return false;
			};
			return true;
		}
		
		public void Stop(Sound.SoundType? soundType = null)
		{
			player.Stop();
		}

		public void Stop(SoundID soundId, float fadeTime = 0)
		{
			// Unlike Play, an unknown id here throws to the caller.
			var setting = this.soundDefine[(int)soundId];
			player.Stop(setting, fadeTime);
		}

		public void Pause()
		{
			player.Pause();
		}

		public void Resume()
		{
			player.Resume();
		}

		public void CrossFade(SoundID currentId, SoundID nextId, float fadeTime, float volume = 1f)
		{
			Stop(currentId, fadeTime);
			Play(nextId, fadeTime, volume);
		}

		public bool IsPlaying(CalbeTia.Sound.SoundType? soundType = null)
		{
			return this.player.IsPlaying();
		}

		public System.Collections.IEnumerator WaitVoice()
		{
			// Waits, in scaled time, for the length of the last clip started by Play, counted from
			// when this coroutine starts.
			yield return new WaitForSeconds(voicePlayLength);
		}
		
		/// <summary>
		/// WebGL用リップシンク.
		/// </summary>
		/// <param name="dataList"></param>
		public void PlayLipSyncWebGL(List<float> dataList, CubismMouthController cubismMouthController)
		{
			this.cubismMouthController = cubismMouthController;
			if (this.cubismMouthController != null) {
				this.cubismMouthController.MouthOpening = 0;
			}

			// Stops the previous coroutine before the list is replaced, so it never reads the new
			// list.
			StopLipSync();

			SetLipSyncDataList(dataList);
			coroutine = StartCoroutine(MouthOpenCoroutine());
		}
		
		public void StopLipSync()
		{
			if (cubismMouthController != null) {
				cubismMouthController.MouthOpening = 0;
			}
			if (coroutine != null) {
				StopCoroutine(coroutine);
				coroutine = null;
			}
		}

		private void SetLipSyncDataList(List<float> dataList)
		{
			// The old list is emptied in place, so passing the same instance again leaves it empty
			// and sizeCount at 0; a null dataList throws at Count.
			if (lipSyncDataList != null) {
				lipSyncDataList.Clear();
				lipSyncDataList = null;
			}
			lipSyncDataList = dataList;
			num = 0;
			sizeCount = lipSyncDataList.Count;
		}

		private System.Collections.IEnumerator MouthOpenCoroutine()
		{
			while (true) {
				yield return null;
				SetMouthOpening((int)num);
				// Ends once the cursor reaches the list size; the last applied value stays on the
				// mouth until StopLipSync or a new PlayLipSyncWebGL sets it to 0.
				if ((int)num >= sizeCount) {
					break;
				}
			}
			if (lipSyncDataList != null) {
				lipSyncDataList.Clear();
				lipSyncDataList = null;
			}
			yield return null;
		}

		private void MouthOpen()
		{
			if (lipSyncDataList != null && lipSyncDataList.Count > 0) {
				num += 0.5f;
				// Dropping the list once the cursor reaches the size makes SetMouthOpening return
				// early and lets the coroutine exit.
				if ((int)num >= sizeCount) {
					lipSyncDataList.Clear();
					lipSyncDataList = null;
				}
			}
		}

		private void SetMouthOpening(int index)
		{
			if (lipSyncDataList == null || lipSyncDataList.Count == 0) {
				return;
			}
			if (index >= lipSyncDataList.Count) {
				return;
			}
			cubismMouthController.MouthOpening = lipSyncDataList[index];
		}
	}
}
