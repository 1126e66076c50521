// Stand-in for Unity's engine API (UnityEngine.Playables, Video, Audio mixer, U2D sprite atlases), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }
    public enum DataStreamType { Animation, Audio, Texture, None }

    /// <summary>
    /// IsValid is always false and both Evaluate overloads do nothing in this stub, whereas in
    /// Unity a created graph that has not been destroyed is valid and Evaluate advances its
    /// playables.
    /// </summary>
    public struct PlayableGraph { public bool IsValid() => false; public void Destroy() { } public void Evaluate() { } public void Evaluate(float deltaTime) { } }
    public struct Playable { public static Playable Null => default; public bool IsValid() => false; }
    public struct PlayableBinding
    {
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
        public Type outputTargetType => typeof(Object);
    }
    public interface IPlayableAsset { double duration { get; } IEnumerable<PlayableBinding> outputs { get; } Playable CreatePlayable(PlayableGraph graph, GameObject owner); }

    public class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public virtual double duration => 0;
        public virtual IEnumerable<PlayableBinding> outputs => Enumerable.Empty<PlayableBinding>();
        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;
    }

    // Plays a blank asset: time runs with game time; at the asset's duration it stops (None), wraps (Loop) or holds (Hold);
    // an asset without duration has no last frame to hold, and stops.
    public class PlayableDirector : Behaviour
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        bool playing, pausedFlag, ticking;
        double t;
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;
        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; }
        public double initialTime { get; set; }
        public double time { get => t; set => t = value; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public PlayState state => playing && !pausedFlag ? PlayState.Playing : PlayState.Paused;
        public PlayableGraph playableGraph => default;

        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play(PlayableAsset asset, DirectorWrapMode mode) { extrapolationMode = mode; Play(asset); }
        public void Play()
        {
            if (!playing) t = initialTime;
            playing = true; pausedFlag = false;
            played?.Invoke(this);
            if (ticking) return;
            ticking = true;
            var self = this;
            EngineLoop.AddTicker(() =>
            {
                if (!Alive(self) || !self.playing) { self.ticking = false; return false; }
                if (self.pausedFlag || !self.enabled || !self.gameObject.activeInHierarchy) return true;
                self.t += self.timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
                var d = self.duration;
                if (self.t < d) return true;
                switch (self.extrapolationMode)
                {
                    case DirectorWrapMode.Loop: self.t = d > 0 ? self.t % d : 0; return true;
                    case DirectorWrapMode.Hold when d > 0: self.t = d; return true;
                    default: self.ticking = false; self.Stop(); return false;
                }
            }, this, "director");
        }
        public void Stop()
        {
            if (!playing) return;
            playing = false; pausedFlag = false; t = initialTime;
            stopped?.Invoke(this);
        }
        public void Pause() { if (playing && !pausedFlag) { pausedFlag = true; paused?.Invoke(this); } }
        public void Resume() { if (playing) pausedFlag = false; }
        /// <summary>
        /// Evaluate, DeferredEvaluate and RebuildGraph are empty here, while in Unity they evaluate
        /// or rebuild the director's graph.
        /// </summary>
        public void Evaluate() { }
        public void DeferredEvaluate() { }
        public void RebuildGraph() { }
        public void SetGenericBinding(Object key, Object value) { if (key != null) bindings[key] = value; }
        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var v) ? v : null;
        public void ClearGenericBinding(Object key) { if (key != null) bindings.Remove(key); }
        public void SetReferenceValue(PropertyName id, Object value) { }
        /// <summary>
        /// SetReferenceValue ignores its arguments, so GetReferenceValue always reports an invalid
        /// id and returns null here, unlike Unity, which returns the stored reference.
        /// </summary>
        public Object GetReferenceValue(PropertyName id, out bool idValid) { idValid = false; return null; }
    }
    public struct PropertyName { public PropertyName(string name) { } }
}

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }
    public class VideoClip : Object { public double length { get; set; } }

    // No frames are decoded: a prepared video is ready on the next frame and a played one reaches its end on the frame after.
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
        readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoSource source { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public bool playOnAwake { get; set; }
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public double time { get; set; }
        public long frame { get; set; }
        /// <summary>
        /// frameCount is fixed at 0 in this stub, while Unity reports the number of frames in the
        /// loaded source.
        /// </summary>
        public ulong frameCount => 0;
        public double length => clip != null ? clip.length : 0;
        public Texture texture => targetTexture;
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => audioTargets[trackIndex] = source;
        public AudioSource GetTargetAudioSource(ushort trackIndex) => audioTargets.TryGetValue(trackIndex, out var s) ? s : null;
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
        public void Prepare()
        {
            if (isPrepared) return;
            var self = this;
            EngineLoop.AddTicker(() => { if (!Alive(self)) return false; if (!self.isPrepared) { self.isPrepared = true; self.prepareCompleted?.Invoke(self); } return false; }, this, "video");
        }
        public void Play()
        {
            var self = this;
            bool wasPrepared = isPrepared;
            isPlaying = true; isPaused = false;
            int frames = 0;
            EngineLoop.AddTicker(() =>
            {
                if (!Alive(self) || !self.isPlaying) return false;
                if (self.isPaused) return true;
                if (!self.isPrepared) { self.isPrepared = true; self.prepareCompleted?.Invoke(self); }
                if (frames++ == 0) { self.started?.Invoke(self); return true; }
                self.loopPointReached?.Invoke(self);
                if (self.isLooping) return true;
                self.isPlaying = false;
                return false;
            }, this, "video");
        }
        public void Pause() { isPaused = true; }
        public void Stop() { isPlaying = false; isPaused = false; isPrepared = false; time = 0; }
        /// <summary>
        /// StepForward does nothing here, while Unity advances a paused video by one frame.
        /// </summary>
        public void StepForward() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; internal set; } }
    public class AudioMixerSnapshot : Object { public AudioMixer audioMixer { get; internal set; } public void TransitionTo(float timeToReach) { } }
    public enum AudioMixerUpdateMode { Normal, UnscaledTime }

    // Groups are made on request by name; exposed parameters are stored.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerUpdateMode updateMode { get; set; }
        // The mixer asset's groups, from its resource file (one group path a line).
        internal void AddGroups(string text)
        {
            foreach (var line in text.Split('\n').Select(a => a.Trim()).Where(a => a.Length > 0))
                groups[line] = new AudioMixerGroup { name = line.Split('/').Last(), audioMixer = this };
        }
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var key = subPath ?? "";
            var matching = groups.Where(a => a.Key.Contains(key)).Select(a => a.Value).ToArray();
            if (matching.Length > 0) return matching;
            if (!groups.TryGetValue(key, out var g)) groups[key] = g = new AudioMixerGroup { name = key.Split('/').Last(), audioMixer = this };
            return new[] { g };
        }
        /// <summary>
        /// FindSnapshot makes a new snapshot for any name in this stub, while Unity returns null
        /// when the mixer has no snapshot of that name.
        /// </summary>
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
        /// <summary>
        /// SetFloat stores any name and returns true, unlike Unity, which returns false for a name
        /// that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
        public bool ClearFloat(string name) => parameters.Remove(name);
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }
}

namespace UnityEngine.U2D
{
    // An atlas without data: every sprite asked of it is a blank sprite with that name.
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public bool isVariant => false;
        public string tag => name;
        public int spriteCount => sprites.Count;
        /// <summary>
        /// CanBindTo accepts every sprite in this stub, while Unity checks whether the sprite
        /// belongs to the atlas.
        /// </summary>
        public bool CanBindTo(Sprite sprite) => true;
        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!sprites.TryGetValue(name, out var s) || !Alive(s)) sprites[name] = s = (Sprite)Placeholders.MakeAsset(typeof(Sprite), name);
            return Instantiate(s);
        }
        public int GetSprites(Sprite[] sprites) { int i = 0; foreach (var s in this.sprites.Values) { if (i >= sprites.Length) break; sprites[i++] = s; } return i; }
        public int GetSprites(Sprite[] sprites, string name) { if (sprites.Length == 0) return 0; sprites[0] = GetSprite(name); return 1; }
    }
    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
        public static event Action<SpriteAtlas> atlasRegistered;
        internal static void Request(string tag, Action<SpriteAtlas> cb) => atlasRequested?.Invoke(tag, cb);
    }
}
