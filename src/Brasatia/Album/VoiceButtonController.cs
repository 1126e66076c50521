/*
 * Runs the play-icon animation for whichever voice button was pressed last. PlayAnimation restarts
 * the button's animator from the beginning, waits until voice playback stops, then waits until the
 * play image's alpha drops below 0.01 before freezing the animator and making the image fully
 * transparent.
 */
using CalbeTia.Manager;
using System.Collections;
using CalbeTia.Sound;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Brasatia.Album
{
    public class VoiceButtonController : MonoBehaviour
    {
        private VoiceButton voiceButton = null;

        public void PlayButtonAnimation(VoiceButton voiceButton)
        {
            // A later press replaces this, and any running coroutine then reads the new button.
            this.voiceButton = voiceButton;
            StartCoroutine(PlayAnimation());
        }

        public IEnumerator PlayAnimation()
        {
            voiceButton.animator.speed = 1.0f;
            voiceButton.animator.ForceStateNormalizedTime(0.0f);

            while (SoundManager.IsPlaying(CalbeTia.Sound.SoundType.VOICE))
            {
                yield return null;
            }
           
            yield return EndPlayAnimation();
        }

        private IEnumerator EndPlayAnimation()
        {
            while (voiceButton.PlayImage.color.a >= 0.01f)
            {
                yield return null;
            }
            this.AnimationEnd();
        }

        private void AnimationEnd()
        {
            voiceButton.animator.speed = 0.0f;

            Color color = voiceButton.PlayImage.color;
            color.a = 0f;
            voiceButton.PlayImage.color = color;
        }
    }
}
