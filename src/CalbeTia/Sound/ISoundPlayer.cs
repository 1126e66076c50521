/*
 * Controls playback of SoundDefine assets through an AudioSource, with optional fade time, volume
 * and fallback clip.
 */
using UnityEngine;

namespace CalbeTia.Sound
{
    public interface ISoundPlayer
    {
        void Play(SoundDefine define, float fadeTime = 0f, float volume = 1f, AudioClip fallbackClip = null);
        void Stop();
        void Stop(SoundDefine define, float fadeTime = 0f);
        void Pause();
        void Resume();
        void Load(SoundDefine define);
        bool IsPlaying(SoundDefine define = null);
        AudioSource GetSoundPlayer();
    }
}
