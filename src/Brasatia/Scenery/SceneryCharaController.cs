/*
 * Spawns the partner character from its asset bundle under the character root and makes it react
 * to taps. A tap is accepted only when no reaction is running and no voice is playing. It sets a
 * random face mode and lowers the BGM while the voice plays, then restores face mode 7 and the
 * volume. faceModeID -1 marks that no reaction is running.
 */
using CalbeTia;
using CalbeTia.Sound;
using Brasatia.Option;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Scenery
{
    public class SceneryCharaController : MonoBehaviour
    {
        [SerializeField]
        private Transform caracterRoot;

        [SerializeField]
        private Button characterTouchPanel;

        private int _partner_id;

        public int partnerID
        {
            set { _partner_id = value; }
            get { return _partner_id; }
        }

        private int faceModeID = -1;

        private float _reverberationTime = 1.5f;

        private float ReverberationTime { get { return _reverberationTime; } }

        public IEnumerator CreateSceneryCharacter()
        {
            // The asset name is the id padded to five digits, e.g. partner 12 gives
            // "00012_prefab".
            var id = string.Format("{0:D5}_prefab", partnerID);

            var prefab = AssetBundleManager.LoadAsset<GameObject>(
                                AssetbundleID.CHARACTER_LIVE2D(partnerID), id);
            var character = Instantiate(prefab);
            character.transform.SetParent(this.caracterRoot);
            // Doubles the character's own local scale after parenting.
            character.transform.localScale *= 2.0f;

            var animator = character.GetComponent<Animator>();
            animator.SetInteger("faceMode", 7);
            characterTouchPanel.onClick.AddListener(() => OnTapHotoke(animator));

            character.transform.localPosition = Vector3.zero;

            yield return null;
        }

        private void OnTapHotoke(Animator animator)
        {
            if(this.faceModeID == -1 &&
                SoundManager.IsPlaying(SoundType.VOICE) == false)
            {
                this.StartCoroutine(PlayRandomAction(animator));
            }
        }

        IEnumerator PlayRandomAction(Animator animator)
        {
            // Integer Range(0, 3) excludes 3, so one of the three listed modes is picked.
            faceModeID = new int[] { 0, 1, 3 }[UnityEngine.Random.Range(0, 3)];
            SoundManager.SetVolume(OptionPrefs.volumeData.BGM * 0.7f, SoundType.BGM);
            animator.SetInteger("faceMode", faceModeID);
            while (true)
            {
                // Waits a frame before the first check, then keeps waiting until voice playback
                // stops.
                yield return null;
                if (SoundManager.IsPlaying(SoundType.VOICE) == false)
                {
                    break;
                }
            }            
            yield return new WaitForSeconds(ReverberationTime);
            // The normal BGM level is restored only when isSetting is false.
            if (!OptionPrefs.volumeData.isSetting)
            {
                SoundManager.SetVolume(OptionPrefs.volumeData.BGM, SoundType.BGM);
            }
            animator.SetInteger("faceMode", 7);
            faceModeID = -1;
        }
    }
}
