/*
 * Adds Cancel to PlayableDirector, which skips a gacha effect by stopping the playing timeline.
 */
using UnityEngine.Playables;

namespace Brasatia.GachaEffect
{
    /// <summary>
    /// ガチャ演出のスキップ（再生中のタイムラインを止める）
    /// </summary>
    public static class PlayableDirectorCancelExtension
    {
        public static void Cancel(this PlayableDirector director)
        {
            director.Stop();
        }
    }
}
