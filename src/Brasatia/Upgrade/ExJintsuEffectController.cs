/*
 * Scene controller for an effect that needs no asset bundles. It routes its audio to the mixer's
 * "SE" group and stops the timeline when released.
 */
using CalbeTia;
using CalbeTia.MVC;
using Live2D.Cubism.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
	public class ExJintsuEffectController : ControllerBase
	{
		[SerializeField] public SpriteRenderer bg;
        [SerializeField] public PlayableDirector playableDirector;
		[SerializeField] public AudioSource audioSource;

		protected override string[] GetRequiredAssetBundles()
		{
			return new string[] { };
		}

		protected override IEnumerator Initialize()
		{
			AudioMixer mixer = Resources.Load<AudioMixer>("DefaultAudioMixer");
			// FindMatchingGroups with an empty string returns every group of the mixer, and the SE
			// group is then picked by name.
			List<AudioMixerGroup> mixerGroups = mixer.FindMatchingGroups(string.Empty).ToList();
			audioSource.outputAudioMixerGroup = mixerGroups.Find(each => each.name == "SE");

			yield return null;
		}

		protected override void Release()
		{
			// Stops the timeline first and then drops the director reference and the background
			// sprite.
			playableDirector.Stop();

			playableDirector = null;
			bg.sprite = null;
		}
	}
}
