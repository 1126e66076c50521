/*
 * Implicitly numbered 0 to 2; NovelManagerArgs.ignoreStopSoundType holds lists of these.
 */
using UnityEngine;

namespace CalbeTia.Sound
{
    public enum SoundType
    {
        // サウンドタイプ（再生系列を分ける）
        BGM,
        SE,
        VOICE,
    }
}
