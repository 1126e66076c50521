/*
 * Fixes, for each sound type, whether its channels loop and how many channels its player gets:
 * looping BGM with two channels, eight one-shot SE channels and four one-shot VOICE channels. Any
 * other type throws.
 */
using System;
using UnityEngine.Audio;

namespace CalbeTia.Sound
{
    public class SoundSetting
    {
        public bool isMute;
        public readonly bool isRepeat;
        public readonly int maxChannels;
        public readonly AudioMixerGroup mixerGroup;
        
        public SoundSetting(SoundType soundType, AudioMixerGroup mixerGroup)
        {
            this.mixerGroup = mixerGroup;
            switch (soundType)
            {
                case SoundType.BGM:
                    isRepeat = true;
                    // Two channels let CrossFade fade one track out while the next one fades in.
                    maxChannels = 2;
                    break;
                case SoundType.SE:
                    isRepeat = false;
                    maxChannels = 8;
                    break;
                case SoundType.VOICE:
                    isRepeat = false;
                    maxChannels = 4;
                    break;
                default:
                    throw new Exception(string.Format("invalid sound type:{0}", soundType));
            }
        }
    }
}
