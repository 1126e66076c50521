using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Brasatia
{
    /// <summary>
    /// PlayableDirector の拡張（タイムライン再生の共通処理）
    /// </summary>
    public static class PlayableDirectorExtension
    {
        /// <summary>
        /// Binds every output of the current asset whose track is named trackName to value;
        /// an unknown name binds nothing.
        /// </summary>
        public static void Bind(this PlayableDirector director, string trackName, UnityEngine.Object value)
        {
            if (director.playableAsset == null) return;
            foreach (var output in director.playableAsset.outputs.Where(each => each.streamName == trackName))
            {
                director.SetGenericBinding(output.sourceObject, value);
            }
        }

        /// <summary>
        /// Plays from the start and waits until the director stops playing, then calls onComplete.
        /// Nothing runs until the returned coroutine is started.
        /// </summary>
        public static IEnumerator Play(this PlayableDirector director, Action onComplete)
        {
            director.Play();
            yield return null;
            while (director != null && director.state == PlayState.Playing)
            {
                yield return null;
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Mutes every root track (track group) of the timeline except the named ones.
        /// </summary>
        public static void SetPlayTracks(this PlayableDirector director, params string[] trackNames)
        {
            var timeline = director.playableAsset as TimelineAsset;
            if (timeline == null) return;
            foreach (var track in timeline.GetRootTracks())
            {
                track.muted = !trackNames.Contains(track.name);
            }
            director.RebuildGraph();
        }
    }
}
