// Stand-in for spine-unity (namespace Spine.Unity): SkeletonAnimation and SkeletonGraphic advance their AnimationState
// each Update by Time.deltaTime * timeScale; SkeletonDataAsset is blank placeholder data the host declares.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Placeholder skeleton data: the animations played by name, each with its length and events.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        readonly List<Animation> animations = new List<Animation>();

        public void AddAnimation(string name, float duration, params Event[] events)
        {
            animations.Add(new Animation(name, duration, events));
        }

        internal Animation FindAnimation(string name)
        {
            return animations.Find(a => a.Name == name);
        }
    }

    /// <summary>The stand-in's shared base of SkeletonAnimation and SkeletonGraphic (no such class in Spine).</summary>
    public abstract class SkeletonPlayer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { return state; } }

        protected void Awake()
        {
            Initialize(false);
        }

        protected void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }

        // Builds a fresh skeleton and state (dropping the old state's handlers) and plays the starting animation.
        // Animations are looked up in skeletonDataAsset when played, so the asset may be set after this.
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
                return;
            skeleton = new Skeleton();
            state = new Spine.AnimationState(name => skeletonDataAsset != null ? skeletonDataAsset.FindAnimation(name) : null);
            PlayStartingAnimation();
        }

        protected abstract void PlayStartingAnimation();
    }

    public class SkeletonAnimation : SkeletonPlayer
    {
        [SerializeField] string _animationName;
        public bool loop;

        // Reads the animation current on track 0; setting plays it on track 0 with loop.
        public string AnimationName
        {
            get { TrackEntry entry = state != null ? state.GetCurrent(0) : null; return entry != null ? entry.Animation.Name : null; }
            set { _animationName = value; PlayStartingAnimation(); }
        }

        protected override void PlayStartingAnimation()
        {
            if (state != null && !string.IsNullOrEmpty(_animationName))
                state.SetAnimation(0, _animationName, loop);
        }
    }

    public class SkeletonGraphic : SkeletonPlayer
    {
        public string startingAnimation;
        public bool startingLoop;

        protected override void PlayStartingAnimation()
        {
            if (!string.IsNullOrEmpty(startingAnimation))
                state.SetAnimation(0, startingAnimation, startingLoop);
        }
    }
}
