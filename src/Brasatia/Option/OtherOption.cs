/*
 * Serializable holder for the miscellaneous settings, which also applies the frame pacing choice
 * to Unity's vSync.
 */
using UnityEngine;

namespace Brasatia.Option
{
    /// <summary>
    /// その他設定
    /// </summary>
    [System.Serializable]
    public class OtherOption
    {
        // 表示フレームレート数
        public bool low;
        public bool notice = true;
        public bool high = true;

        // FPSON/OFF設定
        public void SetFps()
        {
            // 基本的には60FPSで固定
            if (high)
            {
                SetHighFps();
            }
            else
            {
                SetLowFps();
            }
        }

        public void SetHighFps()
        {
            // vSyncCount 1 waits for every vertical blank and 2 for every second one, so a 60 Hz
            // display gives 60 or 30 fps; the choice rests on high alone.
            QualitySettings.vSyncCount = 1;
        }

        public void SetLowFps()
        {
            QualitySettings.vSyncCount = 2;
        }
    }
}
