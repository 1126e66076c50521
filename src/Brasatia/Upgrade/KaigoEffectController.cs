/*
 * Scene controller for an effect played with a Live2D character chosen by hotokeID. Initialize
 * routes audio to the "SE" mixer group, instantiates the character prefab from that character's
 * bundle under characterRoot and sets its animator's faceMode. Release stops the timeline and
 * destroys the character.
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
	public class KaigoEffectController : ControllerBase
	{
		private GameObject character;
		public GameObject characterRoot;
		public int hotokeID;

		private Animator animator;
		public PlayableDirector playableDirector;
		public AudioSource audioSource;

		protected override string[] GetRequiredAssetBundles()
		{
			// hotokeID must be set before the required bundles are asked for, because it selects
			// the bundle.
			return new string[] { AssetbundleID.CHARACTER_LIVE2D(hotokeID) };
		}

		protected override IEnumerator Initialize()
		{
			AudioMixer mixer = Resources.Load<AudioMixer>("DefaultAudioMixer");
			List<AudioMixerGroup> mixerGroups = mixer.FindMatchingGroups(string.Empty).ToList();
			audioSource.outputAudioMixerGroup = mixerGroups.Find(each => each.name == "SE");

			// The id is padded to five digits, so hotokeID 42 loads "00042_prefab".
			string id = string.Format("{0:D5}_prefab", hotokeID);
			var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.CHARACTER_LIVE2D(hotokeID), id);
			character = Instantiate(prefab, characterRoot.transform);
			// Layer 5 is set on the whole hierarchy, and back-to-front sorting is used for the
			// Live2D renderers.
			character.SetLayerRecursively(5);
			character.GetComponent<CubismRenderController>().SortingMode = CubismSortingMode.BackToFrontOrder;

			character.transform.localScale = new Vector3(4.8f, 4.8f, 0f);
			character.transform.localPosition = new Vector3(0, 1.0f, 0);

			animator = character.GetComponent<Animator>();
			animator.SetInteger("faceMode", 7);

			yield return null;
		}

		protected override void Release()
		{
			playableDirector.Stop();

			playableDirector = null;
			// The Animator is destroyed as well as the character object that holds it.
			Destroy(animator);
			Destroy(character);
		}
	}
}
