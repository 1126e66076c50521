/*
 * One voice line button in the album. SetView stores the character data, voice id and shared
 * controller, freezes the play icon's animator, and for locked lines hides the play image, shows
 * the sound image and disables the button. A click is ignored while any voice is playing;
 * otherwise it shows a transparent play image, plays the character's voice and hands itself to the
 * controller to animate.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class VoiceButton : MonoBehaviour
    {
        public Button button;
        public Text VoiceName;
        public Image PlayImage;
        public Image SoundImage;
        public Image LockImage;
        public Animator animator;
        public AlbumHotokeData data;

        private VoiceId voiceId;
        public VoiceId VoiceId { get { return voiceId; } }
        private VoiceButtonController voiceButtonController;

        public void SetView(AlbumHotokeData data, VoiceId voiceId, VoiceButtonController voiceButtonController, bool locked = false)
        {
            this.data = data;
            this.voiceId = voiceId;
            this.voiceButtonController = voiceButtonController;
            animator = PlayImage.gameObject.GetComponent<Animator>();
            // Speed 0 holds the play animation still until the controller starts it.
            animator.speed = 0.0f;

            if (locked)
            {
                PlayImage.gameObject.SetActive(false);
                SoundImage.gameObject.SetActive(true);
                button.interactable = false;
            }
        }


        public void OnButtonClicked()
        {
            // Prevents overlapping voices: a click during playback does nothing.
            if (SoundManager.IsPlaying(CalbeTia.Sound.SoundType.VOICE))
            {
                return;
            }

            PlayImage.gameObject.SetActive(true);
            Color color = PlayImage.color;
            color.a = 0f;
            PlayImage.color = color;
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(data.master.hotoke_id, this.voiceId));
            this.voiceButtonController.PlayButtonAnimation(this);
        }
    }
}
