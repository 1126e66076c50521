/*
 * Implements the sound-player interface over one AudioSource added to the owner GameObject,
 * holding a single UnitySoundData that records the current definition and clip. Load and Play call
 * Prepare only when no clip is loaded or the definition differs, so repeating the same definition
 * reuses what is already prepared. Pause, resume and stop act directly on the source.
 */
using UnityEngine;

namespace CalbeTia
{
    public class LipSyncPlayer : Sound.ISoundPlayer
    {
        private Sound.SoundSetting setting;

        public Sound.UnitySoundPlayer.UnitySoundData data;

        public LipSyncPlayer(GameObject owner, Sound.SoundSetting setting)
        {
            this.setting = setting;
            data = new Sound.UnitySoundPlayer.UnitySoundData();
            data.source = owner.AddComponent<AudioSource>();
        }

        /// <summary>
        /// With no definition, this reports whether anything is playing; with one, it also requires
        /// the loaded definition to be that same reference.
        /// </summary>
        public bool IsPlaying(Sound.SoundDefine define = null)
        {
            if (define == null)
            {
                return data.source.isPlaying;
            }
            else
            {
                return data.source.isPlaying && data.define == define;
            }
        }

        public void Load(Sound.SoundDefine define)
        {
            if (data == null)
            {
                return;
            }

            if (data.clip == null || data.define != define)
            {
                data.Prepare(define, setting);
            }
        }

        public void Pause()
        {
            data.source.Pause();
        }

        public void Play(Sound.SoundDefine define, float fadeTime = 0, float volume = 1, AudioClip fallbackClip = null)
        {
            // A singleton definition that is already playing is left alone rather than restarted.
            if (define.isPlayAsSingleton == true && IsPlaying(define))
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            if (data.clip == null || data.define != define)
            {
                data.Prepare(define, setting);
            }

            data.source.Play();
        }

        /// <summary>
        /// Always returns null; the AudioSource itself is reachable through data.source.
        /// </summary>
        public AudioSource GetSoundPlayer()
        {
            return null;
        }

        public void Resume()
        {
            data.source.UnPause();
        }
        public void Stop()
        {
            data.source.Stop();
        }

        /// <summary>
        /// Stops the source only when the given definition is the one currently playing.
        /// </summary>
        public void Stop(Sound.SoundDefine define, float fadeTime = 0)
        {
            if (IsPlaying(define) == false)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            data.source.Stop();
        }
    }
}
