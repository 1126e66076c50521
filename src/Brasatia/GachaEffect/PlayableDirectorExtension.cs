using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Brasatia
{
    /// <summary>
    /// タイムライン再生の拡張（再生するグループの指定・終了待ち・中断）
    /// </summary>
    public static class PlayableDirectorExtension
    {
        // Cancel された再生は終了コールバックを呼ばない
        private static readonly HashSet<PlayableDirector> _canceled = new HashSet<PlayableDirector>();

        /// <summary>
        /// 指定した名前のグループトラックだけを再生し、他のグループはミュートする
        /// </summary>
        public static void SetPlayTracks(this PlayableDirector director, params string[] trackNames)
        {
            var timeline = director.playableAsset as TimelineAsset;
            if (timeline == null) return;

            foreach (var track in timeline.GetRootTracks().OfType<GroupTrack>())
            {
                track.muted = !trackNames.Contains(track.name);
            }
            director.RebuildGraph();
        }

        /// <summary>
        /// 再生して、終わったら onFinish を呼ぶ
        /// </summary>
        public static IEnumerator Play(this PlayableDirector director, Action onFinish)
        {
            _canceled.Remove(director);
            director.Play();
            yield return null;
            while (director != null && director.state == PlayState.Playing)
            {
                yield return null;
            }
            if (_canceled.Remove(director)) yield break;
            if (onFinish != null) onFinish();
        }

        /// <summary>
        /// 再生を止める（終了コールバックは呼ばれない）
        /// </summary>
        public static void Cancel(this PlayableDirector director)
        {
            if (director.state == PlayState.Playing)
            {
                _canceled.Add(director);
            }
            director.Stop();
        }
    }
}
