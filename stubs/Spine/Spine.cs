// Stand-in for the Spine runtime (namespace Spine), written for this project: the members the game calls.
// Nothing is drawn or posed. Skeleton data come from blank assets: a blank data set starts with a skin and an
// animation both named "default", and answers every other skin or animation name it is asked for by adding an
// entry of that name (animations last SkeletonData.DefaultDuration seconds). Nothing raises events, so
// AnimationState.Event never fires.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } }
        public override string ToString() { return name; }
    }

    public class Skin
    {
        public string name;
        public Skin(string name) { this.name = name; }
        public string Name { get { return name; } }
        public override string ToString() { return name; }
    }

    public class SkeletonData
    {
        public const float DefaultDuration = 1f;

        public string name;
        public ExposedList<Skin> skins = new ExposedList<Skin>();
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        public SkeletonData(string name)
        {
            this.name = name;
            skins.Add(new Skin("default"));
            animations.Add(new Animation("default", DefaultDuration));
        }

        public ExposedList<Skin> Skins { get { return skins; } }
        public ExposedList<Animation> Animations { get { return animations; } }

        public Skin FindSkin(string skinName)
        {
            foreach (var s in skins) if (s.name == skinName) return s;
            // Unlike Spine, whose FindSkin gives null for a name it lacks, this stub adds the
            // skin, and FindAnimation below does the same.
            var added = new Skin(skinName);
            skins.Add(added);
            return added;
        }

        public Animation FindAnimation(string animationName)
        {
            foreach (var a in animations) if (a.name == animationName) return a;
            var added = new Animation(animationName, DefaultDuration);
            animations.Add(added);
            return added;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public Skin skin;

        public Skeleton(SkeletonData data) { this.data = data; }

        public SkeletonData Data { get { return data; } }

        /// <summary>
        /// Spine throws for a skin name it lacks, but here the skin is made and set.
        /// </summary>
        public void SetSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException(nameof(skinName));
            skin = data.FindSkin(skinName);
        }

        public void SetSkin(Skin newSkin) { skin = newSkin; }

        /// <summary>
        /// This is empty here, while Spine resets each slot's attachment and color to the setup
        /// pose.
        /// </summary>
        public void SetSlotsToSetupPose() { }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
        public string Name { get { return name; } }
        public override string ToString() { return name; }
    }

    public class Event
    {
        public EventData data;
        public Event(EventData data) { this.data = data; }
        public EventData Data { get { return data; } }
        public override string ToString() { return data.name; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public override string ToString() { return Animation == null ? "<none>" : Animation.name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryEventDelegate Event;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// A null animation is stored as a track with no animation here, while Spine throws
        /// ArgumentNullException.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// This poses nothing and returns true once any track has been set, while Spine applies
        /// each track's timelines to the skeleton.
        /// </summary>
        public bool Apply(Skeleton skeleton) { return tracks.Count > 0; }
    }
}
