/*
 * Plays the sounds of one type through a fixed pool of AudioSources, one per channel, all added to
 * the owner GameObject. GetAvailableData chooses an idle source and prefers one that already holds
 * the requested clip. UnitySoundData.Prepare loads and assigns a clip only when the chosen source
 * holds a different define. Fades are LeanTween value tweens on the manager's GameObject that
 * drive the source volume.
 */
using System.Linq;
using System;
using UnityEngine;

namespace CalbeTia.Sound
{
    public class UnitySoundPlayer : ISoundPlayer
    {
        /// <summary>
        /// Represents one channel: its source, plus the define and clip last prepared on it. These
        /// stay set after playback ends and act as a clip cache.
        /// </summary>
        public class UnitySoundData {
            public AudioSource source;
            public SoundDefine define;
            public AudioClip clip;

            public void Prepare(SoundDefine define, SoundSetting setting, AudioClip fallbackClip = null) {
                this.define = define;
                try
                {
                    // If loading fails, the fallback clip is used when one was given; otherwise
                    // the exception is rethrown to the caller.
                    this.clip = AssetBundleManager.LoadAsset<AudioClip>(define.assetBundleName, define.assetName);
                }
                catch (Exception)
                {
                    if ( fallbackClip == null ) {
                        throw;
                    }
                    this.clip = fallbackClip;
                    Debug.Log("UnitySoundPlayer.Prepare: Use fallback SE. define.id=" + define.id + " fallbackClip=" + fallbackClip.name);
                }
                this.source.outputAudioMixerGroup = setting.mixerGroup;
                this.source.clip = this.clip;
                // Rewinding to 0 makes a reused source start from the beginning.
                this.source.time = 0;
                this.source.loop = setting.isRepeat;
            }
        }

        UnitySoundData[] pool;
        SoundSetting setting;

        public UnitySoundPlayer(GameObject owner, SoundSetting setting)
        {
            this.setting = setting;

            pool = new UnitySoundData[setting.maxChannels];
            for (int i = 0; i < setting.maxChannels; i++)
            {
                pool[i] = new UnitySoundData();
                pool[i].source = owner.AddComponent<AudioSource>();
            }
        }

        UnitySoundData GetAvailableData(SoundDefine cacheInfo = null)
        {
            // Unity reports a paused source as not playing, so paused channels also count as
            // available here.
            var available = pool.Where(a => !a.source.isPlaying);
            UnitySoundData cachedData = null;
            if (cacheInfo != null)
            {
                // A cache hit is an idle channel whose clip is already loaded for this define, so
                // Prepare can be skipped.
                cachedData = available.Where(a => a.clip != null && a.define == cacheInfo).FirstOrDefault();
            }
            if (cachedData == null)
            {
                // Channels are chosen in this order: a cache hit, then a channel that has never
                // had a clip, then the first idle one, whose clip Prepare will replace. Null means
                // every channel is playing.
                if (available.Count() == 0)
                {
                    Debug.LogError("sound channel over. play/load aborted. ID=" + (cacheInfo == null ? "no id" : cacheInfo.id.ToString()));
                    return null;
                }
                // クリップ未設定のオーディオソースを優先で使う
                var dataPreferred = available.Where(a => a.clip == null).FirstOrDefault();
                if (dataPreferred != null)
                {
                    return dataPreferred;
                }
                return available.First();
            }
            Debug.LogFormat("audio cache hit:{0}",cachedData.define.id);
            return cachedData;
        }

        public bool IsPlaying(SoundDefine define)
        {
            if ( define == null )
            {
                return pool.Any(a => a.source.isPlaying);
            }
            else
            {
                return pool.Any(a => a.source.isPlaying && a.define == define);
            }
        }

        public AudioSource GetSoundPlayer()
        {
            return pool[0].source;
        }

        public void Play(SoundDefine define, float fadeTime = 0f, float volume = 1f, AudioClip fallbackClip = null )
        {
            // For a singleton define, a second Play is dropped while any channel is still playing
            // it.
            if (define.isPlayAsSingleton && IsPlaying(define))
            {
                Debug.LogFormat("singleton sound playing. play ignored. {0}", define.id);
                return;
            }
            var available = GetAvailableData(define);
            if (available == null)
            {
                // abort play
                return;
            }
            // On a cache hit Prepare is skipped, so the loop mode and mixer group stay as they
            // were first set.
            if (available.clip == null || available.define != define)
            {
                available.Prepare(define, setting, fallbackClip);
            }
            if (fadeTime == 0)
            {
                available.source.volume = volume;
                available.source.Play();
            }
            else
            {
                // Starting at volume 0 and tweening up to the requested volume over fadeTime
                // seconds produces the fade-in.
                available.source.volume = 0;
                available.source.Play();
                LeanTween.value(SoundManager.Instance.gameObject, (float value, float ratio)=>
                {
                    available.source.volume = value;
                }, 0, volume, fadeTime);
            }

        }
        
        public void Stop()
        {
            pool.ToList().ForEach(a => a.source.Stop());
        }

        public void Stop( SoundDefine define, float fadeTime )
        {
            if ( IsPlaying(define) == false ) {
                return;
            }
            // Only the first channel playing this define is stopped; another copy on a second
            // channel keeps playing.
            UnitySoundData target = pool.Where(a => a.source.isPlaying && a.define == define ).FirstOrDefault();
            if ( target == null ) {
                return;
            }
            if (fadeTime == 0)
            {
                target.source.Stop();
            }
            else {
                // The starting volume is restored after Stop, so the source keeps its level once
                // the fade-out has finished.
                float currentVolume = target.source.volume;
                LeanTween.value(SoundManager.Instance.gameObject, (float value, float ratio)=>
                {
                    target.source.volume = value;
                }, currentVolume, 0, fadeTime).setOnComplete(() =>
                {
                    target.source.Stop();
                    target.source.volume = currentVolume;
                });
            }
        }

        /// <summary>
        /// 一時停止
        /// </summary>
        public void Pause()
        {
            pool.ToList().ForEach(a => a.source.Pause());
        }

        /// <summary>
        /// 一時停止解除
        /// </summary>
        public void Resume()
        {
            pool.ToList().ForEach(a => a.source.UnPause());
        }

        /// <summary>
        /// ソースのクリップを設定する
        /// </summary>
        /// <param name="define"></param>
        public void Load(SoundDefine define)
        {
            // Uses the same channel choice as Play, so the loaded clip is later found as a cache
            // hit. No fallback clip is passed, so a failed load throws.
            var available = GetAvailableData(define);
            if ( available == null ) {
                // abort load
                return;
            }
            if ( available.clip == null || available.define != define ) {
                available.Prepare(define, setting);
            }
        }
    }
}
