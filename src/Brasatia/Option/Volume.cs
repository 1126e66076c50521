using System;
using CalbeTia.Sound;
using UnityEngine;

namespace Brasatia.Option
{
    /// <summary>
    /// サウンド設定
    /// Levels are 0..1 as SoundManager.SetVolume takes them. allMute and putVoiceMute are the
    /// switches' on state: true means sound (or the tap voice) is on.
    /// </summary>
    [Serializable]
    public class Volume
    {
        // 標準の音量
        private const float DEFAULT_BGM = 0.5f;
        private const float DEFAULT_SE = 0.5f;
        private const float DEFAULT_VOICE = 0.5f;

        public float BGM = DEFAULT_BGM;
        public float SE = DEFAULT_SE;
        public float Voice = DEFAULT_VOICE;

        /// <summary>
        /// Levels kept while a slide is muted, restored on unmute.
        /// </summary>
        public float saveBGM = DEFAULT_BGM;
        public float saveSE = DEFAULT_SE;
        public float saveVoice = DEFAULT_VOICE;

        public bool allMute = true;
        public bool putVoiceMute = true;

        /// <summary>
        /// True while the sound settings screen is open; not saved.
        /// </summary>
        [NonSerialized]
        public bool isSetting;

        /// <summary>
        /// 保存された音量をサウンドに反映する
        /// </summary>
        public void SetInitVolume()
        {
            // With the sound switched off every channel is silent; the levels stay as saved.
            SoundManager.SetVolume(allMute ? BGM : 0f, SoundType.BGM);
            SoundManager.SetVolume(allMute ? SE : 0f, SoundType.SE);
            SoundManager.SetVolume(allMute ? Voice : 0f, SoundType.VOICE);
        }

        public static float GetDefaultVolume(SoundType soundType)
        {
            switch (soundType)
            {
                case SoundType.BGM:
                    return DEFAULT_BGM;
                case SoundType.SE:
                    return DEFAULT_SE;
                default:
                    return DEFAULT_VOICE;
            }
        }
    }
}
