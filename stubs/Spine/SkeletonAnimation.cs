// Stand-in for the Spine runtime for Unity (namespace Spine.Unity), written for this project: the members the game calls.
// A SkeletonDataAsset is engine data (a blank placeholder here); SkeletonAnimation keeps the skeleton, skin and
// current animation the game sets, and draws nothing.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;

        internal SkeletonData GetSkeletonData()
        {
            if (skeletonData == null) skeletonData = new SkeletonData(name);
            return skeletonData;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop;
        [SerializeField] string _animationName;

        [System.NonSerialized] Skeleton _skeleton;
        [System.NonSerialized] Spine.AnimationState _state;

        public Skeleton skeleton { get { return _skeleton; } }
        public Spine.AnimationState state { get { return _state; } }
        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Spine.AnimationState AnimationState { get { return _state; } }

        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                _animationName = value;
                if (_state == null) return;
                _state.SetAnimation(0, string.IsNullOrEmpty(value) ? null : _skeleton.data.FindAnimation(value), loop);
            }
        }

        void Awake()
        {
            // One that a scene or prefab holds (a blank placeholder) has the skeleton data that the scene gives it.
            if (skeletonDataAsset == null && gameObject.blank) skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (_skeleton != null && !overwrite) return;
            if (skeletonDataAsset == null)
            {
                _skeleton = null;
                _state = null;
                return;
            }
            _skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            _state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) AnimationName = _animationName;
        }
    }
}
