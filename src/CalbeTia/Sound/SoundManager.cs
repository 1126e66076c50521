/*
 * Routes every sound request through one singleton. Initialize loads the sound definitions and the
 * mixer, then builds one SoundSetting and one UnitySoundPlayer per SoundType, stored in arrays
 * indexed by the enum's integer value. The static API looks up a SoundDefine by SoundID, picks the
 * player for that define's type and hands the call to it, while volume calls go straight to
 * exposed AudioMixer parameters in decibels. SetSoundBGM and PreviousSoundID track the current and
 * previous background tracks so ChangeBGM and ReturnBGM can switch between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using CalbeTia.Object;

namespace CalbeTia.Sound
{
    /// <summary>
    /// 音声管理クラス<br/>
    /// 利用方法： <br/>
    /// SoundManager.Play(SoundID.<XXXXXXXXXX>);<br/>
    /// SoundManager.Stop();<br/>
    /// 1チャンネルごとにGameObjectにAudioSourceが追加されている<br/>
    /// VolumeはAudioMixerに対して行われる。<br/>
    /// 直接AudioClipをセットにしたりはしない<br/>
    /// 基本はAssetバンドルから読み込んでキャッシュで利用<br/>
    /// </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        /// <summary>
        /// SetVolume and GetVolume write and read these exposed mixer parameters in decibels, so
        /// the mixer asset must expose parameters with exactly these names for those calls to take
        /// effect.
        /// </summary>
        private const string MASTER_VOLUME_NAME = "MasterVolume";
        private const string BGM_VOLUME_NAME = "BGMVolume";
        private const string SE_VOLUME_NAME = "SEVolume";
        private const string VOICE_VOLUME_NAME = "VoiceVolume";

        /// <summary>
        /// Keyed by the integer value of SoundID and filled by SoundConfigure.InitializeDefine. A
        /// missing key throws on lookup: Play catches that exception, while Stop(SoundID) and Load
        /// let it reach the caller.
        /// </summary>
        Dictionary<int, SoundDefine> soundDefine = new Dictionary<int, SoundDefine>();
        SoundSetting[] settings;
        ISoundPlayer[] players;

        AudioMixer mixer;
        /// <summary>
        /// ミキサーグループ
        /// 0: Master
        /// 1: BGM
        /// 2: SE
        /// 3: VOICE
        /// </summary>
        AudioMixerGroup[] mixerGroups;

        /// <summary>
        /// Holds the last BGM id passed to Play without an exception. Stop(SoundType.BGM) resets it
        /// to BGM_TITLE rather than clearing it.
        /// </summary>
        public static SoundID SetSoundBGM { get; private set; }

        public static SoundID PreviousSoundID { get; private set; }

        static AudioMixerGroup GetMixerGroup(SoundType soundType)
        {
            // A group matches when its upper-cased name contains the enum name, so a group named
            // "Bgm" matches SoundType.BGM. Single throws when no group, or more than one group,
            // matches.
            return SoundManager.Instance.mixerGroups.Where(a => a.name.ToUpper().Contains(soundType.ToString())).Single();
        }

        /// <summary>
        /// 音量
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="soundType"></param>
        public static void SetVolume( float volume, SoundType? soundType = null ) {
            if ( soundType == null ) {
                SoundManager.Instance.mixer.SetFloat( MASTER_VOLUME_NAME, ToDb( volume ) );
                return;
            }
            switch ( soundType ) {
                case SoundType.BGM:
                    SoundManager.Instance.mixer.SetFloat( BGM_VOLUME_NAME, ToDb( volume ) );
                    break;
                case SoundType.SE:
                    SoundManager.Instance.mixer.SetFloat( SE_VOLUME_NAME, ToDb( volume ) );
                    break;
                case SoundType.VOICE:
                    SoundManager.Instance.mixer.SetFloat( VOICE_VOLUME_NAME, ToDb( volume ) );
                    break;
                default:
                    throw new System.Exception( string.Format( "invalid sound type:{0}", soundType ) );
            }
        }

        public static float GetVolume( SoundType? soundType = null ) {
            var volume = 0.0f;
            if ( soundType == null ) {
                SoundManager.Instance.mixer.GetFloat( MASTER_VOLUME_NAME, out volume );
                return ToVolume( volume );
            }
            switch ( soundType ) {
                case SoundType.BGM:
                    SoundManager.Instance.mixer.GetFloat( BGM_VOLUME_NAME, out volume );
                    break;
                case SoundType.SE:
                    SoundManager.Instance.mixer.GetFloat( SE_VOLUME_NAME, out volume );
                    break;
                case SoundType.VOICE:
                    SoundManager.Instance.mixer.GetFloat( VOICE_VOLUME_NAME, out volume );
                    break;
                default:
                    throw new System.Exception( string.Format( "invalid sound type:{0}", soundType ) );
            }
            return ToVolume( volume );
        }

        private static float ToDb(float volume )
        {
            // Mathf.Lerp clamps volume to 0..1 and maps it linearly onto -40..0 dB, so 0.5 gives
            // -20 dB. The bottom value is replaced with -80 dB so that a volume of 0 is silent
            // rather than just quiet.
            var decibel = Mathf.Lerp( -40.0f, 0.0f, volume );
            if ( decibel == -40.0f ) {
                decibel = -80.0f;
            }
            return decibel;
        }

        private static float ToVolume( float db ) {
            // Reverses ToDb. -80 dB is first mapped back to -40, so it yields 0, and -20 dB gives
            // -20/40 + 1 = 0.5.
            if ( db == -80.0f ) {
                db = -40.0f;
            }

            var volume = Mathf.Lerp( 0.0f, 1.0f, db / 40.0f + 1f );
            return volume;
        }
        

        /// <summary>
        /// The definitions are loaded first, then the mixer, because each SoundSetting needs a
        /// mixer group. Every channel's AudioSource is added to this GameObject.
        /// </summary>
        protected override void Initialize()
        {
            SoundConfigure.InitializeDefine(soundDefine);

            mixer = Resources.Load<AudioMixer>("DefaultAudioMixer");
            this.mixerGroups = mixer.FindMatchingGroups(string.Empty);
            Debug.LogFormat( "audio mixer group:{0}", string.Join(",", this.mixerGroups.Select(a => a.name).ToArray()));

            var types = Enum.GetValues(typeof(SoundType));
            SoundManager.Instance.settings = new SoundSetting[types.Length];
            SoundManager.Instance.players = new ISoundPlayer[types.Length];
            // Each enum value needs exactly one matching mixer group and a case in SoundSetting.
            // Otherwise GetMixerGroup or the constructor throws during startup.
            foreach (SoundType type in types)
            {
                SoundManager.Instance.settings[(int)type] = new SoundSetting(type, GetMixerGroup(type));
                SoundManager.Instance.players[(int)type] = new UnitySoundPlayer(this.gameObject, SoundManager.Instance.settings[(int)type]);
            }
        }

        public static bool Play(SoundID id, float fadeTime = 0f, float volume = 1, AudioClip fallbackClip = null)
        {
            Debug.LogFormat( "Play:id={0}", id );
            try
            {
                // Two failures throw here and are turned into a logged false: an unknown id, and a
                // clip that fails to load when no fallback is given. If the player aborts because
                // all channels are busy, Play still returns true and still records the BGM id.
                var define = SoundManager.Instance.soundDefine[(int)id];
                SoundManager.Instance.players[(int)define.soundType].Play(define, fadeTime, volume, fallbackClip);
                if (define.soundType == SoundType.BGM)
                {
                    SetSoundBGM = id;
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("sound play failed. id={0}, msg={1}", id, e);
                return false;
            }
            return true;
        }

        public static List<ISoundPlayer> GetTargetPlayers( SoundType? soundType )
        {
            int[] types;
            if ( soundType == null )
            {
                // A null type returns every player. A given type returns only the player at that
                // enum value's index, as a one-element list.
                types = Array.ConvertAll((SoundType[])Enum.GetValues(typeof(SoundType)), a => (int)a);
            }
            else
            {
                types = new[] { (int)soundType };
            }
            return SoundManager.Instance.players.Where( (ISoundPlayer _, int index ) => types.Contains(index)).ToList();

        }

        /// <summary>
        /// 音声の全停止<br/>
        /// </summary>
        /// <returns></returns>
        public static void Stop(SoundType? soundType = null )
        {
            // SetSoundBGM is reset only when BGM is stopped explicitly; stopping all types with
            // null leaves it unchanged. The players stop their channels immediately, with no fade.
            if ( soundType == SoundType.BGM && soundType != null )
            {
                SetSoundBGM = SoundID.BGM_TITLE;
            }
            GetTargetPlayers(soundType).ForEach(a => a.Stop());
        }

        public static void Stop(SoundID soundId, float fadeTime = 0f)
        {
            // Only the channel currently playing this define is stopped, with an optional
            // fade-out.
            var define = SoundManager.Instance.soundDefine[(int)soundId];
            SoundManager.Instance.players[(int)define.soundType].Stop(define, fadeTime);
        }


        public static void ChangeBGM(SoundID soundId, float fadeTime = 0f, float volume = 1f, AudioClip fallbackClip = null )
        {
            // PreviousSoundID is saved before anything changes, so ReturnBGM returns to the
            // replaced track even if the new one fails to play.
            PreviousSoundID = SetSoundBGM;
            // When the same id is already playing, nothing is stopped but Play still runs. The
            // player then either ignores it, for an isPlayAsSingleton define, or starts it again
            // on a free BGM channel.
            if ( IsPlaying(SoundType.BGM) ) {
                // BGMの種類を確認
                if (soundId != SetSoundBGM) {
                    // 違ったら
                    Debug.LogFormat( "Change = {0} → {1}", SetSoundBGM, soundId );
                    // 停止
                    Stop(SoundType.BGM);
                }
            }
            else {
                // 無ければ
                Debug.LogFormat( "Play = {0}", soundId );
            }

            // 再生
            Play(soundId, fadeTime, volume, fallbackClip);
        }


        public static void ReturnBGM(float fadeTime = 0f) {

            Debug.LogFormat( "Return = {0} → {1}", SetSoundBGM, PreviousSoundID );
            // ChangeBGM overwrites PreviousSoundID with the current track. After A then
            // ChangeBGM(B), repeated ReturnBGM calls therefore alternate between A and B.
            ChangeBGM(PreviousSoundID, 0f, 1f);
        }

        /// <summary>
        /// 再生の一時停止
        /// </summary>
        public static void Pause(SoundType? soundType = null )
        {
            GetTargetPlayers(soundType).ForEach(a => a.Pause());
        }

        /// <summary>
        /// 再生の再開
        /// </summary>
        public static void Resume(SoundType? soundType = null )
        {
            GetTargetPlayers(soundType).ForEach(a => a.Resume());
        }

        /// <summary>
        /// 現在再生している曲から次の曲への変更を行う。
        /// 前の曲がフェードアウトしながら、次の曲がフェードインする
        /// </summary>
        /// <param name="currentId"></param>
        /// <param name="nextId"></param>
        /// <param name="fadeTime"></param>
        /// <param name="volume"></param>
        public static void CrossFade(SoundID currentId, SoundID nextId, float fadeTime, float volume = 1f)
        {
            // The fade-out runs on the channel playing currentId while Play takes another free
            // channel of the same type for the fade-in, so the two overlap for fadeTime seconds.
            Stop(currentId, fadeTime);
            Play(nextId, fadeTime:fadeTime, volume:volume);
        }

        /// <summary>
        /// 指定したタイプのサウンドが再生中かどうか
        /// </summary>
        /// <param name="soundType"></param>
        /// <returns></returns>
        public static bool IsPlaying(SoundType? soundType = null)
        {
            // default(SoundDefine) is null, which makes each player report whether any of its
            // channels is playing.
            return GetTargetPlayers(soundType).Any(a => a.IsPlaying(default(SoundDefine)));
        }

        /// <summary>
        /// 再生中のサウンドオプジェクトを返却する
        /// </summary>
        /// <param name="soundType"></param>
        /// <returns></returns>
        public static AudioSource GetAudioSource(SoundType? soundType = null)
        {
            // Returns the first channel of the first matching player, whether or not that channel
            // is the one currently playing.
            return GetTargetPlayers(soundType).First().GetSoundPlayer();
        }

        public static void Load(SoundID id)
        {
            var define = SoundManager.Instance.soundDefine[(int)id];
            // Loads the clip onto a free channel without playing it, so a later Play of the same
            // define finds it as a cache hit.
            GetTargetPlayers(define.soundType).ForEach(a => a.Load(define));
        }
    }
}
